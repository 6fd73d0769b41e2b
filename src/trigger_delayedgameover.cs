/*
 * Once triggered, counts down the delay while showing an alert icon over the target and pointing
 * the camera at it. At zero it flags game over.
 */
using UnityEngine;

public class Trigger_DelayedGameOver : MonoBehaviour {
	
	/// <summary>
	/// A negative value means idle.
	/// </summary>
	[System.NonSerialized]
	public float durationLeft = -1.0f;

	public float delayDuration = 5.0f;

	public Transform delayTarget = null;

	GameObject _alertIndicatorGO;

	public void OnTrigger()
	{
		// Ignored while a countdown is running, so retriggering does not restart it.
		if (durationLeft > 0.0f) {
			return;
		}

		durationLeft = delayDuration;
	}

	void Update()
	{
		// Once idle, any leftover indicator is removed.
		if (durationLeft < 0.0f) {
			if (_alertIndicatorGO)	{
				Destroy(_alertIndicatorGO);
			}

			return;
		}

		durationLeft -= Time.deltaTime;

		// The icon and camera target are set up only once per countdown, on its first frame.
		if (!_alertIndicatorGO && delayTarget)	{
			_alertIndicatorGO = hudIconSpawner.GetInstance().Spawn(delayTarget, hudIconSpawner.SpawnType.AlertIndicator);
			Camera.main.GetComponent<CameraFollowing>().SetTargetFor(delayTarget, delayDuration);
		}


		if (durationLeft <= 0.0f)	{
			if (GameOverMgr.GetInstance())	{
				GameOverMgr.GetInstance().gameOverTriggered = true;
			}
		}
	}
}
