/*
 * When triggered, primes the alert on the assigned target component.
 */
using UnityEngine;

public class Trigger_DelayedAlertOther : MonoBehaviour {

	public Confu_Trg_DelayedAlert target = null;

	public void OnTrigger()
	{
		target.PrimeAlert(null, string.Empty);
	}

}
