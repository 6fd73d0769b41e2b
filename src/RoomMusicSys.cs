/*
 * Each time it is enabled, registers musicTrack as a room override with InGameMusicSys, passing
 * its own GameObject.
 */
using UnityEngine;

public class RoomMusicSys : MonoBehaviour
{
	public AudioClip musicTrack;
	
	public RoomMusicSys ()
	{
	}
	
	void OnEnable()
	{
		if (InGameMusicSys.GetInstance())
		{
			InGameMusicSys.GetInstance().RegisterRoomOverride(musicTrack, gameObject, true);
		}
	}
}
