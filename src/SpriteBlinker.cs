/*
 * Blinks the SpriteRenderer by toggling its enabled flag, keeping it on for onTime seconds and off
 * for offTime seconds.
 */
using UnityEngine;

public class SpriteBlinker : MonoBehaviour
{
	private SpriteRenderer _cSprRen;
	public float onTime = 0.5f;
	public float offTime = 0.75f;
	private float timeTillChange = -1f;
	
	public SpriteBlinker ()
	{
	}
	
	SpriteRenderer CurrentRenderer
	{
		get
		{
			if (!_cSprRen)
			{
				_cSprRen = GetComponent<SpriteRenderer>();
			}
			return _cSprRen;
		}
	}
	
	/// <summary>
	/// Gives the duration for the renderer's current state; with no renderer it is infinite, so a
	/// countdown started from it never expires.
	/// </summary>
	float WaitTimeForCurrentMode
	{
		get
		{
			if (!CurrentRenderer)
			{
				return float.PositiveInfinity;
			}
			if (CurrentRenderer.enabled)
			{
				return onTime;
			}
			return offTime;
		}
	}
	
	void Start()
	{
		timeTillChange = WaitTimeForCurrentMode;
	}
	
	void Update()
	{
		if (CurrentRenderer)
		{
			// Each toggle reloads the countdown from the new state, so the defaults give 0.5 s
			// visible, then 0.75 s hidden.
			timeTillChange -= Time.deltaTime;
			if (timeTillChange <= 0f)
			{
				CurrentRenderer.enabled = !CurrentRenderer.enabled;
				timeTillChange = WaitTimeForCurrentMode;
			}
		}
	}
}
