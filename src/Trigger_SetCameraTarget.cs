/*
 * Points the room binding and the camera follow at camTargetObj, or at the player's Movement
 * transform when it is unset.
 */
using UnityEngine;

public class Trigger_SetCameraTarget : MonoBehaviour {
	public Transform camTargetObj;
	
	public void OnTrigger() {
		Transform newTarget = camTargetObj;
		
		if (newTarget == null) newTarget = Movement.GetInstance().transform;
		
		StaticRoomBinding.GetInstance().activateByObject = newTarget;
		
		CameraFollowing.GetInstance().TargetAccessor = newTarget;
		
		Debug.Log("trg: "+newTarget);
	}
}
