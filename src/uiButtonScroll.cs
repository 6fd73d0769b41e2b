/*
 * Scrolls a ScrollRect vertically. It scrolls once per Scroll call from a button, or continuously
 * while this button is selected and the vertical axis is held in the direction that matches the
 * sign of amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiButtonScroll : MonoBehaviour {
    public ScrollRect content;
    public float amount = 50f;
    public float freescrollMultip = 50f;
    public bool buttonUseToo = true;

    private EventSystem evSys;

    void Start()
    {
        evSys = Object.FindObjectOfType<EventSystem>();
    }

    public void Scroll()
    {
        Scroll(amount);
    }

    /// <summary>
    /// The offset is in pixels and is turned into normalized units by the first child's height: an
    /// offset of 50 with a 500-high child moves y by 0.1. The result is clamped to 0..1.
    /// </summary>
    public void Scroll(float offset)
    {
        if (!content) return;

        // Get the first child
        float h = 1f;
        RectTransform tr = content.transform as RectTransform;
        if (tr.childCount > 0)
        {
            RectTransform c = tr.GetChild(0) as RectTransform;
            if (c) h = c.rect.height;
        }

        content.normalizedPosition += new Vector2(0f, offset / h);
        if (content.normalizedPosition.y < 0f)
            content.normalizedPosition = new Vector2(content.normalizedPosition.x, 0f);
        if (content.normalizedPosition.y > 1f)
            content.normalizedPosition = new Vector2(content.normalizedPosition.x, 1f);
    }

    float lastSndPlayed;
    void Update()
    {
        if (!buttonUseToo) return;
        if (!evSys) return;
        if (evSys.currentSelectedGameObject != gameObject) return;

        float ax = Input.GetAxisRaw("Vertical");
        if (Mathf.Abs(ax) > 0.5f)
        {
            // Held input scrolls amount * freescrollMultip per second, so 50 * 50 gives 2500
            // pixels per second before the height division.
            if (amount > 0f && ax > 0f) Scroll(amount * freescrollMultip * Time.deltaTime);
            if (amount < 0f && ax < 0f) Scroll(amount * freescrollMultip * Time.deltaTime);

            if (uiSoundSys.GetInstance() && Time.time > lastSndPlayed + 0.1f)
            {                
                // The sound plays at most once every 0.1 s, and only while the view is away from
                // both ends.
                if (content.normalizedPosition.y > 0.01 && content.normalizedPosition.y < 0.99)
                {
                    uiSoundSys.GetInstance().PlaySelectionChange();
                    lastSndPlayed = Time.time;
                }
            }
        }
    }
}
