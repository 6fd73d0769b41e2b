/*
 * Plays the named sound through AudioMgr over and over, waiting a fresh random delay between
 * minTime and maxTime before each play.
 */
using System;
using UnityEngine;

public class RandomDelaySound : MonoBehaviour
{
	public string soundName = string.Empty;
	public float minTime = 3f;
	public float maxTime = 6f;
	private float timeToNext;
	
	public RandomDelaySound ()
	{
	}
	
	float GetRandomDelay()
	{
		return UnityEngine.Random.Range(minTime, maxTime);
	}
	
	void Start()
	{
		timeToNext = GetRandomDelay();
	}
	
	void Update()
	{
		// The countdown is reset before playing, so a missing AudioMgr skips only that play; with
		// 3 and 6, gaps fall between 3 and 6 seconds.
		timeToNext -= Time.deltaTime;
		if (timeToNext <= 0f)
		{
			timeToNext = GetRandomDelay();
			if (AudioMgr.GetInstance())
			{
				AudioMgr.GetInstance().PlaySound(soundName, false, 1f);
			}
		}
	}
}
