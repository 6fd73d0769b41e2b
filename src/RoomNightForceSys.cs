/*
 * Keeps RTT_NightMgr active while this component is enabled, reactivating it on any frame it
 * reports disabled, and disables it on OnDisable.
 */
using UnityEngine;

public class RoomNightForceSys : MonoBehaviour
{
	public RoomNightForceSys ()
	{
	}
	
	void Update()
	{
		if (RTT_NightMgr.GetInstance() && !RTT_NightMgr.GetInstance().IsEnabled)
		{
			RTT_NightMgr.GetInstance().Activate();
		}
	}
	
	void OnEnable()
	{
		if (RTT_NightMgr.GetInstance())
		{
			RTT_NightMgr.GetInstance().Activate();
		}
	}
	
	void OnDisable()
	{
		if (RTT_NightMgr.GetInstance())
		{
			RTT_NightMgr.GetInstance().Disable();
		}
	}
}
