/*
 * Shows a message, destroys it after its duration or once its message is terminated, and fades its
 * text out in stepped alpha over the last second.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgTimedDestroy : MonoBehaviour
{
	public MessageMgr.Message msgObject;
	public float duration = 1.0f;
	
	private float beginTime;
	private Text txt;
	private float fadeDuration = 1.0f;
	private int chopper = 4; //must be 4 frame wide blinking
	
	public float beginingTime { get { return beginTime; } }
	
	void Awake ()
	{
		beginTime = Time.time;
		txt = GetComponentInChildren<Text>();
	}
	
	void Update ()
	{
		if (msgObject != null && msgObject.Terminated)
		{
			Destroy(gameObject);
			return;
		}
		else if (Time.time > beginTime + duration)
		{
			// Destroy takes effect at the end of the frame, so the fade below still runs this
			// frame.
			Destroy(gameObject);
		}
		if (Time.time > beginTime + duration - fadeDuration)
		{
			float a = (beginTime + duration - Time.time) / fadeDuration;
			Color c = txt.color;
			// Rounds alpha to quarter steps; with 0.6 s left, 0.6 × 4 = 2.4 rounds to 2, giving
			// alpha 0.5.
			c.a = Mathf.Round(a * chopper) / chopper;
			txt.color = c;
		}
	}
}
