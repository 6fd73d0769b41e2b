/*
 * When the player comes within 3 units of a visible victim, pans and zooms the camera onto it for
 * 6.5 seconds, plays a sound and mutes in-game music. It then restores the earlier mute state.
 * This happens once, until hasFlashed is reset. Loading a save pauses the check and cancels any
 * zoom in progress.
 */
using UnityEngine;


[RequireComponent(typeof(SavingInstance_VictimFlasherState))]
public class VictimFlasherSys : MonoBehaviour {

	public bool hasFlashed = false;

	Route victim;
	bool isCurrentlyZooming = false;
	float zoomDuration = 6.5f;
	float zoomAmount = 2;
	float thresholdDistance = 3f;

	float cancelTime = -1f;
	bool oldMute = false;

	void Start () {

		SetupActivation_Configurator configurator = GetComponent<SetupActivation_Configurator> ();
		// Without a configurator, victim stays null and Update returns early every frame.
		if (configurator)
			victim = configurator.victimObject.GetComponent<Route> ();

		if (SavingManager.GetInstance ()) {
			SavingManager.GetInstance ().OnStartedLoading += delegate {
				// Infinity blocks Update for the whole load. OnLoaded then replaces it with a
				// one-second grace period.
				cancelTime = float.PositiveInfinity;
			};
			SavingManager.GetInstance ().OnLoaded += delegate {
				cancelTime = Time.time + 1f;
				if (isCurrentlyZooming) {
					isCurrentlyZooming = false;
					if (CameraFollowing.GetInstance ()) {
						CameraFollowing.GetInstance ().ResetTemporaryTarget ();
						CameraFollowing.GetInstance ().ResetZoom (false);
					}
					SetUseToFalse ();
					// Music was already restored by the direct call above, so the pending timed
					// call is dropped.
					CancelInvoke ("SetUseToFalse");
				}
			};
		}
	}

	void Update () {
		if (Time.time < cancelTime) {
			return;
		}

		if (hasFlashed)
			return;

		if (!victim)
			return;

		if (MenuStacking.GetInstance () && MenuStacking.GetInstance ().IsMenuOpen (null))
			return;

		if (!Movement.GetInstance ())
			return;

		// The distance is the full 3D magnitude between the two transforms.
		if ((Movement.GetInstance ().transform.position - victim.transform.position).magnitude > thresholdDistance)
			return;

		if (victim.GetVisible () && !isCurrentlyZooming) {
			if (CameraFollowing.GetInstance ()) {
				CameraFollowing.GetInstance ().SetTargetFor (victim.transform, zoomDuration);
				CameraFollowing.GetInstance ().ZoomToTarget (zoomAmount, zoomDuration, null, true);
				if (AudioMgr.GetInstance () && InGameMusicSys.GetInstance ()) {
					AudioMgr.GetInstance ().PlaySound ("victimZoom", false, 1f);
					oldMute = InGameMusicSys.GetInstance ().isMuted;
					InGameMusicSys.GetInstance ().isMuted = true;
				}
				isCurrentlyZooming = true;
				Invoke ("SetUseToFalse", zoomDuration);
			}
			// This is set even without a camera, so the flash is skipped rather than retried.
			hasFlashed = true;
		}

	}

	void SetUseToFalse(){
		isCurrentlyZooming = false;
		if (InGameMusicSys.GetInstance ()) {
			InGameMusicSys.GetInstance ().isMuted = oldMute;
		}
	}
}
