/*
 * Moves target, or this object when target is unset, onto the layer named layerName.
 */
using UnityEngine;

public class Trigger_SetLayer : MonoBehaviour {

	public GameObject target;
	public string layerName;
	
	public void OnTrigger() {
		GameObject useTarget = target;
		
		if (!useTarget) useTarget = this.gameObject;
		
		useTarget.layer = LayerMask.NameToLayer(layerName);
	}
}
