/*
 * Each frame swaps the SpriteRenderer's sprite between daySpr and nightSpr according to
 * DaynightMgr's current state.
 */
using UnityEngine;

public class SetSpriteBasedOnNight : MonoBehaviour
{
	public Sprite daySpr;
	public Sprite nightSpr;
	private SpriteRenderer _sprRen;
	
	public SetSpriteBasedOnNight ()
	{
	}
	
	private SpriteRenderer CurrentRenderer
	{
		get
		{
			if (!_sprRen)
			{
				_sprRen = GetComponent<SpriteRenderer>();
			}
			return _sprRen;
		}
	}
	
	void Start()
	{
		// An unset daySpr takes the renderer's starting sprite; an unset nightSpr logs a warning
		// and falls back to daySpr, so the sprite then stays the same at night.
		if (daySpr == null && CurrentRenderer)
		{
			daySpr = CurrentRenderer.sprite;
		}
		if (nightSpr == null)
		{
			Debug.LogWarning("No night sprite defined for " + this, this);
			nightSpr = daySpr;
		}
	}
	
	void Update()
	{
		if (DaynightMgr.GetInstance() && CurrentRenderer)
		{
			bool isNight = DaynightMgr.GetInstance().currentState == DaynightMgr.DayState.Night;
			CurrentRenderer.sprite = (isNight ? nightSpr : daySpr);
		}
	}
}
