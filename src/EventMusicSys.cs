/*
 * Registers its track as the music system's event override while enabled and clears it on disable;
 * with maintainMusicForced, it registers again whenever the override holds a different track.
 */
using UnityEngine;

public class EventMusicSys : MonoBehaviour
{
    public AudioClip track;
    public bool loop = true;
    public bool maintainMusicForced = true;

    public void OnEnable()
    {
        if (InGameMusicSys.GetInstance())
        {
            InGameMusicSys.GetInstance().RegisterEvent(track, loop);
        }
    }

    public void OnDisable()
    {
        if (InGameMusicSys.GetInstance())
        {
            InGameMusicSys.GetInstance().ClearEvent();
        }
    }

    void Update()
    {
        if (InGameMusicSys.GetInstance() && maintainMusicForced && InGameMusicSys.GetInstance().eventOverride != track)
        {
            InGameMusicSys.GetInstance().RegisterEvent(track, loop);
        }
    }
}
