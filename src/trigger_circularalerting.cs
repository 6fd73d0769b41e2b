/*
 * On trigger, runs circular alerting with the radius, centred on the center transform or this
 * object.
 */
using UnityEngine;

public class Trigger_CircularAlerting : MonoBehaviour {

	public Transform center;
	public float radius = 5.0f;
	
	public void OnTrigger()
	{
		Vector3 pos = transform.position;
		if (center) {
			pos = center.position;
		}
			
		SpotOnSight.CircularAlertingAll(pos, radius);
	}
}
