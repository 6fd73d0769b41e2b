/*
 * Draws a full-screen colour overlay whose alpha ramps toward or away from a colour over a set
 * duration, then runs an optional callback. Fade stores the parameters and start time and switches
 * the component on. OnGUI draws the overlay on every GUI pass, while Update ends the fade once the
 * ramp plus the freeze time have passed.
 */
using UnityEngine;

public class CameraFadeSys : MonoBehaviour
{
	public class ParamData
	{
		public enum Direction
		{
			ToColor,
			FromColor
		}

		public delegate void CB();

		public Color color = Color.black;

		public Direction direction = Direction.FromColor;

		public float duration = 1f;

		public float endFreezeDuration;

		public CB callback;
	}

	private float beginTime;

	private ParamData curFade;

	private static CameraFadeSys instance;

	private int chopper = 4;

	private void Awake()
	{
		instance = this;
	}

	public static CameraFadeSys GetInstance()
	{
		return instance;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Start()
	{
		if (curFade == null)
		{
			// The component stays off until Fade supplies parameters, so nothing is drawn at
			// startup.
			base.enabled = false;
		}
	}

	public void Fade()
	{
		Fade(new ParamData());
	}

	public void Fade(ParamData pd)
	{
		if (pd != null)
		{
			// A new call replaces any running fade and restarts the timer, and the replaced fade's
			// callback never runs.
			beginTime = Time.time;
			curFade = pd;
			base.enabled = true;
		}
	}

	private void Update()
	{
		if (curFade != null)
		{
			float elapsed = Time.time - beginTime;
			// The callback fires once, only after both the ramp and the freeze have elapsed.
			// It is cleared first, so a fade the callback starts plays on.
			if (elapsed > curFade.duration + curFade.endFreezeDuration)
			{
				ParamData.CB callback = curFade.callback;
				curFade = null;
				base.enabled = false;
				if (callback != null)
				{
					callback();
				}
			}
		}
	}

	private void OnGUI()
	{
		if (curFade != null)
		{
			float elapsed = Time.time - beginTime;
			if (elapsed > curFade.duration)
			{
				// The clamp holds the final alpha for the whole end freeze.
				elapsed = curFade.duration;
			}
			float alpha = elapsed / curFade.duration;
			if (curFade.direction == ParamData.Direction.FromColor)
			{
				alpha = 1f - alpha;
			}
			// Alpha is rounded to quarters; for example, 0.6 becomes Mathf.Round(2.4) / 4 = 0.5.
			GUI.color = new Color(curFade.color.r, curFade.color.g, curFade.color.b, Mathf.Round(alpha * chopper) / chopper);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Texture2D.whiteTexture);
		}
	}
}
