/*
 * Fires this object's triggers every frame while the cross's isUpright value equals wantedState.
 */
using UnityEngine;

public class Trigger_ActivateIfCrossTurned : MonoBehaviour
{

	public Trigger_RotateCross crossObj;

	public bool wantedState;
	
	private void Update()
	{
		if (this.crossObj && this.crossObj.isUpright == this.wantedState)
		{
			base.gameObject.FireTrigger();
		}
	}
}
