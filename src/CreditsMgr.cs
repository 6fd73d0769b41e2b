/*
 * Scrolls the credits panel upward in fixed steps on a timer, ticking faster while input is held.
 * It loads returnLevel when the player presses a skip button or when the exit element rises above
 * its compare marker. The same distance is exposed through GetScrollPos, which CreditsBgMgr uses
 * to time its images. Each exit logs an analytics event if sending is allowed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsMgr : MonoBehaviour
{
    //The return level
    public string returnLevel = string.Empty;

    //The scrolling element
    public RectTransform contentPanel;
    public float scrollSpeed = 50.0f;
    public float fastMod = 1.5f;
    public RectTransform exitElement;
    public RectTransform masterCanvas;
    public RectTransform exitCompare;

    //Timer
    private float startTime;

    public float tickSpeed = 0.1f;
    float timer;

    void Start()
    {
        startTime = Time.time;
        timer = tickSpeed;
    }

    void TickScroll()
    {
        if (contentPanel)
        {
            // The panel moves scrollSpeed units per tick, not per second: 50 units every 0.1 s is
            // about 500 units a second.
            contentPanel.Translate(new Vector3(0.0f, scrollSpeed));
        }
    }

    public float GetScrollPos()
    {
        if (exitElement && exitCompare)
        {
            // Positive while the exit element is below the compare marker, shrinking as it rises,
            // and -1 when either is unassigned.
            return -(exitElement.position - exitCompare.position).y;
        }

        return -1.0f;
    }

	// Update is called once per frame
	void Update ()
    {
        timer -= Time.deltaTime;

        if (timer <= 0.0f)
        {
            timer = tickSpeed;

            string[] keyHList = { "L Horizontal", "L Vertical", "R Horizontal", "R Vertical", "D Pad X", "D Pad Y" };

            bool anAxis = false;

            for (int i = 0; i < keyHList.Length; ++i)
            {
                if (Mathf.Abs(Input.GetAxis(keyHList[i])) > 0.5f)
                {
                    anAxis = true;
                    break;
                }
            }

            if (Input.anyKey || anAxis)
            {
                // While any key or an axis beyond 0.5 is held, the next tick waits tickSpeed divided
                // by fastMod.
                timer = tickSpeed / fastMod;
            }

            TickScroll();
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            if (GoogleAnalyticsMgr.GetInstance() && GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics())
            {
                UniversalAnalytics.LogEvent("credits", "credits_skipped", 0);
            }
            SceneManager.LoadScene(returnLevel);
        }

        // This is checked only once a second has passed since Start, and reaching the marker ends
        // the credits.
        if (exitElement && exitCompare && (Time.time > startTime + 1.0f) && (exitElement.position - exitCompare.position).y > 0.0f)
        {
            if (GoogleAnalyticsMgr.GetInstance() && GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics())
            {
                UniversalAnalytics.LogEvent("credits", "credits_ended", 0);
            }
            SceneManager.LoadScene(returnLevel);
        }
    }
}
