/*
 * Polls its TriggerMgr each frame instead of letting it run. After detection has lasted the set
 * time, it primes this object's delayed alert and can fire another trigger. Then it restarts the
 * timer, so it repeats while detection continues.
 */
using UnityEngine;

public class Trigger_DelayedCatching : MonoBehaviour {

	TriggerMgr mgr;

	public float timeBeforeDetect = 5.0f;

	[System.NonSerialized]
	public float detectStart = 0.0f;

	[System.NonSerialized]
	public bool oldD = false;

	public GameObject fireOtherTrg;

	public bool demandTriggerEnabled = false;

	void Start () {
		mgr = GetComponent<TriggerMgr>();
		mgr.skipExecution = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool detected = mgr.ManualCheck();

		// The start time is recorded only when detection switches from off to on.
		if (detected != oldD)	{
			oldD = detected;

			if (detected) {
				detectStart = Time.time;
			}
		}

		if (detected && Time.time - detectStart >= timeBeforeDetect) {
			Confu_Trg_DelayedAlert alert = GetComponent<Confu_Trg_DelayedAlert>();
			if (alert) {
				alert.PrimeAlert(null, string.Empty);
			}

			detectStart = Time.time;

			if (fireOtherTrg) {
				// Returns before firing when the other trigger must be active but is not; the
				// alert is still primed.
				if (demandTriggerEnabled && !fireOtherTrg.activeInHierarchy) {
					return;
				}

				TriggerHandler.FireTrigger(fireOtherTrg, "OnTrigger", true, true);
			}
		}
	}
}
