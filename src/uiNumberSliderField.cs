/*
 * A Selectable holding a float that left/right input changes while it is selected. The value is
 * shown in a Text, rounded to allowedDecimals decimals and, when minmax is set, clamped to
 * min..max. Set and Alter both clamp, round, update the text, start a repeat delay and raise
 * onValueChanged. Update applies at most one step per allowed moment, once the combined axis and
 * buttons pass ±0.5.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiNumberSliderField : Selectable
{
	public delegate void StatusChange();
	public event StatusChange onValueChanged;

	public float value = 0.0f;
	public float step = 0.5f;

	public bool minmax = true;

	public float min = -1.0f;
	public float max = 1.0f;

	public Text valueRepresentationField = null;
	public int allowedDecimals = 2;

	private float timeToAllow = 0.0f;

	private StandaloneInputModule _inpMod = null;
	private EventSystem _evSys = null;
	/// <summary>
	/// Both lookups are lazy and search again as long as nothing has been found.
	/// </summary>
	private StandaloneInputModule inpMod
	{
		get
		{
			if(_inpMod)
			{
				return _inpMod;
			}

			_inpMod = FindObjectOfType<StandaloneInputModule>();
			return _inpMod;
		}
	}

	private EventSystem evSys
	{
		get
		{
			if(_evSys)
			{
				return _evSys;
			}

			_evSys = FindObjectOfType<EventSystem>();
			return _evSys;
		}
	}

	void Start()
	{
		// Switching to vertical-only navigation keeps left/right from moving focus away, leaving
		// them free to change the value.
		if(navigation.mode == Navigation.Mode.Automatic || navigation.mode == Navigation.Mode.Horizontal)
		{
			Navigation n = navigation;
			n.mode = Navigation.Mode.Vertical;
			navigation = n;
		}
	}

	public void Set(float val)
	{
		value = val;
		if(minmax)
		{
			value = Mathf.Clamp(value, min, max);
		}
		// Rounds to allowedDecimals decimals: with the default of 2, 0.123 becomes 0.12.
		value = Mathf.Round(value * (float)System.Math.Pow(10, allowedDecimals)) / (float)System.Math.Pow(10, allowedDecimals);
		valueRepresentationField.text = value.ToString();

		if(inpMod)
		{
			// At 10 input actions per second, the next step is allowed 0.1 s later.
			timeToAllow =  Time.time + (1.0f / inpMod.inputActionsPerSecond);
		}

		if(onValueChanged != null)
		{
			onValueChanged();
		}
	}

	public void Alter(float offset)
	{
		value += offset;
		if(minmax)
		{
			value = Mathf.Clamp(value, min, max);
		}
		value = Mathf.Round(value * (float)System.Math.Pow(10, allowedDecimals)) / (float)System.Math.Pow(10, allowedDecimals);
		valueRepresentationField.text = value.ToString();

		if(inpMod)
		{
			timeToAllow =  Time.time + (1.0f / inpMod.inputActionsPerSecond);
		}

		if(onValueChanged != null)
		{
			onValueChanged();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(!inpMod)
		{
			return;
		}
		
		if(!Application.isPlaying)
		{
			return;
		}

		if(Time.time < timeToAllow)
		{
			return;
		}

		if(!evSys)
		{
			return;
		}

		if(evSys.currentSelectedGameObject != this.gameObject)
		{
			return;
		}

		if(!evSys.sendNavigationEvents)
		{
			return;
		}

		float xAr = Input.GetAxisRaw(inpMod.horizontalAxis);

		// Unreserved Move Left/Right buttons add to the axis: an axis of -1 plus Move Left gives
		// -2, which is still a single step.
		if(InputManager.GetInstance().GetButton("Move Left") && !InputManager.GetInstance().IsReservedButton("Move Left", -1))
		{
			xAr -= 1.0f;
		}
		if(InputManager.GetInstance().GetButton("Move Right") && !InputManager.GetInstance().IsReservedButton("Move Right", -1))
		{
			xAr += 1.0f;
		}

		// With a value of 0.9, a step of 0.5 and a max of 1, a right press clamps the value to 1.
		if(xAr < -0.5f)
		{
			Alter(-step);
		}

		if(xAr > 0.5f)
		{
			Alter(+step);
		}
	}
}
