/*
 * When triggered, cancels the telekinesis component on the movement instance.
 */
using UnityEngine;

public class Trigger_CancelPowerStates : MonoBehaviour {
	
	public void OnTrigger()
	{
		Telekinesis tk = Movement.GetInstance().GetComponent<Telekinesis>();
		tk.Cancel();
	}
}
