using UnityEngine;

/// <summary>
/// Moves this transform through checkpoints while the camera follows it, pausing at each as set.
/// </summary>
public class MovieCameraTargetSys : MonoBehaviour
{
	[System.Serializable]
	public class Checkpoint
	{
		public Vector3 position;
		public float pauseAtDestination; //in seconds
		public float speedToHere = 1.0f;
	}
	
	public bool launchOnStart;
	
	public Checkpoint[] checkpoints;
	public bool snapToFirstCheckpoint = true;
	
	private int currentIndex = -1;
	private float timeAtDest;
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		for (int i = 1; i < checkpoints.Length; i++)
			Gizmos.DrawLine(checkpoints[i-1].position, checkpoints[i].position);
	}
	
	void Start ()
	{
		if (launchOnStart)
			OnTrigger();
	}
	
	/// <summary>
	/// With snapping on, the first checkpoint is reached instantly and travel starts toward the
	/// second.
	/// </summary>
	public void OnTrigger()
	{
		if (checkpoints.Length == 0) return; //ok nothing to do here
		
		currentIndex = 0;
		if (snapToFirstCheckpoint)
		{
			transform.position = checkpoints[0].position;
			currentIndex++;
		}
	}
	
	void Update ()
	{
		// Moves only while the camera target is this transform; otherwise progress waits.
		if (currentIndex >= 0 && currentIndex < checkpoints.Length && CameraFollowing.GetInstance() && CameraFollowing.GetInstance().TargetAccessor == transform)
		{
			// Smoothing is reset every frame so the camera tracks the path exactly.
			CameraFollowing.GetInstance().SetToReset(); //reset smoothing
			
			//fly towards next checkpoint
			{
				Vector3 dir = checkpoints[currentIndex].position - transform.position;
				transform.Translate(dir.normalized * Mathf.Min(checkpoints[currentIndex].speedToHere * Time.deltaTime, dir.magnitude), Space.World);
				// Distance is measured before this frame's move, so arrival is seen a frame late;
				// the step stops at the checkpoint, so a fast leg does not overshoot it.
				if (dir.magnitude < 0.1f) //close to destination
				{
					//pause at destination
					timeAtDest += Time.deltaTime;
					
					if (timeAtDest >= checkpoints[currentIndex].pauseAtDestination)
					{
						//ok done with this checkpoint, move on
						timeAtDest = 0;
						currentIndex++;
					}
				}
			}
		}
	}
}
