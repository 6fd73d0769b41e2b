/*
 * While this object is selected, the input module's horizontal axis nudges the number in a sibling
 * InputField by changeAmount. Holding the axis allows at most one step per freezeDuration. At
 * start the component disables itself if the input field, event system or input module is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class uiNumberField : MonoBehaviour
{
	private InputField inp = null;

	private EventSystem evSys = null;
	private StandaloneInputModule inpSys = null;

	private float timeToAllow = 0.0f;
	private float freezeDuration = 0.1f;

	public float changeAmount = 0.1f;

	void Start()
	{
		inp = GetComponent<InputField>();
		evSys = FindObjectOfType<EventSystem>();
		if(evSys)
		{
			inpSys = evSys.GetComponent<StandaloneInputModule>();
		}

		if(!evSys || !inpSys || !inp)
		{
			this.enabled = false;
		}
	}

	public void Change(float offset, bool absolute = false)
	{
		if(absolute)
		{
			inp.text = offset.ToString();
		}
		else
		{
			float curVal = 0.0f;
			// Text that cannot be parsed counts as 0, so "abc" nudged by 0.1 becomes "0.1".
			float.TryParse(inp.text, out curVal);
			inp.text = (curVal + offset).ToString();
		}
	}

	public float GetValue()
	{
		float ret = 0.0f;
		float.TryParse(inp.text, out ret);
		return ret;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeToAllow -= Time.deltaTime;
		if(evSys.currentSelectedGameObject == this.gameObject)
		{
			float xAr = Input.GetAxisRaw(inpSys.horizontalAxis);

			// Any vertical input cancels horizontal input, so diagonal movement leaves the value
			// unchanged.
			if(Mathf.Abs(Input.GetAxisRaw(inpSys.verticalAxis)) > 0.1f)
			{
				xAr = 0.0f;
			}

			// Releasing the axis clears the delay, so a fresh press steps at once.
			if(xAr > -0.1f && xAr < 0.1f)
			{
				timeToAllow = 0.0f;
			}

			if(timeToAllow <= 0.0f)
			{
				if(xAr < -0.1f)
				{
					Change(-changeAmount);
					timeToAllow = freezeDuration;
				}

				if(xAr > 0.1f)
				{
					Change(changeAmount);
					timeToAllow = freezeDuration;
				}
			}
		}
	}
}
