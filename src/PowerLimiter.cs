/*
 * Clamps the shared mana pool down to maxPower every frame while PowerMgr exists.
 */
using UnityEngine;

public class PowerLimiter : MonoBehaviour {
	
	public float maxPower = 30;

	void Update () {

		if (PowerMgr.GetInstance () && PowerMgr.GetInstance ().mana > maxPower)
			PowerMgr.GetInstance ().mana = maxPower;
	}
}
