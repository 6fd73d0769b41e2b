/*
 * Clears the NPC's "lawn" animation prefix once the laid mower object is active.
 */
using UnityEngine;

public class LawnmowerHack : MonoBehaviour 
{
	public NpcAnimationMgr animan;
	
	public GameObject laidMower;
	
	void Update () 
	{
		if(laidMower && animan
		&& animan.Prefix == "lawn" && laidMower.activeInHierarchy)
		{
			animan.Prefix = string.Empty;
		}
	}
}
