/*
 * When triggered, switches the target inspect trigger to its used description.
 */
using UnityEngine;

public class Trigger_ChangeDescriptionToUsed : MonoBehaviour {

	public Trigger_Inspect target = null;

	public void OnTrigger()
	{
		target.ChangeDescriptionToUsed();
	}


}
