/*
 * When enabled outside night, registers musicTrack as a room music override with InGameMusicSys.
 */
using UnityEngine;

public class RadioMusic : MonoBehaviour
{
	public AudioClip musicTrack;
	
	public RadioMusic ()
	{
	}
	
	bool IsNight
	{
		get
		{
			return DaynightMgr.GetInstance().currentState == DaynightMgr.DayState.Night;
		}
	}
	
	void OnEnable()
	{
		// The night check happens only on enable, and this component never revisits the
		// registration later.
		if (IsNight)
		{
			return;
		}
		if (InGameMusicSys.GetInstance())
		{
			InGameMusicSys.GetInstance().RegisterRoomOverride(musicTrack, gameObject, true);
		}
	}
}
