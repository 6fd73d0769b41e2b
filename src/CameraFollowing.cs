/*
 * Moves the camera after a target transform on each physics step and drives its orthographic zoom.
 * A temporary target can replace the player's transform for a number of seconds. The saved target
 * is restored when that time runs out, when the temporary target becomes inactive, or when its
 * Route turns invisible. Zoom either follows an animation curve relative to the base size of 5, or
 * uses a classic mode that eases toward a size while a timer runs. Both modes have stepped
 * variants when the menu's RetroCamera setting is above zero. Zooming and following are skipped
 * while the full-motion video menu is open.
 */
using UnityEngine;

public class CameraFollowing : MonoBehaviour
{

	public Transform target;

	public Transform lastTarget;


	public float maxFollowStep = 2.75f;

	public float maxTetherDistance = 1f;

	public float speed = 10f;

	public float yOffset;

	public bool useTetheredFollowing = true;

	private Vector3 pos;

	/// <summary>
	/// Time left on a temporary target; a value above zero means one is active.
	/// </summary>
	private float seconds;

	private static CameraFollowing instance;

	/// <summary>
	/// While this is false, the next physics step snaps the camera straight onto the target instead
	/// of easing toward it.
	/// </summary>
	private bool hasStarted;

	private float zoomdistance = 5f;

	private float zoomdamping = 1f;

	public AnimationCurve zoomCurve = new AnimationCurve();
	bool useClassicZoom = false;
    AnimationCurve _zoomOverrideCurve = null;
    bool _zoomOverrideMirrorCurve = true;
	float zoomtime = 0;

	int zoomchopper = 4;
	private float zoomchop = 0.1f;
	private float choppertime;
	private float progress = 0;
	float zoomprogress = 0;

	private Route rt;

	public static float DefaultAlertBustTime
	{
		get
		{
			// Gives 7 seconds when Confusion on the player is allowed, otherwise 3.
			return (!Movement.GetInstance().GetComponent<Confusion>().allowed) ? 3 : 7;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public static CameraFollowing GetInstance()
	{
		return instance;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Start()
	{
		if (SavingManager.GetInstance())
		{
			// After a load, any temporary target is dropped and the camera follows the player
			// again.
			SavingManager.GetInstance().OnLoaded += delegate
			{
				seconds = 0f;
				lastTarget = null;
				TargetAccessor = Movement.GetInstance().transform;
			};
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawCube(pos, Vector3.one * 0.2f);
	}

	public void SetToReset()
	{
		hasStarted = false;
		seconds = -1f;
	}

	public void SetTargetFor(Transform targ, float secs)
	{
		// The player's transform is saved so that FixedUpdate can return to it when secs have
		// counted down.
		lastTarget = Movement.GetInstance().transform;
		TargetAccessor = targ;
		seconds = secs;
	}

	public Transform TargetAccessor
	{
		get
		{
			return target;
		}
		set
		{
			target = value;
			if (target)
			{
				// The target's Route is cached so FixedUpdate can check whether it is visible.
				rt = target.GetComponent<Route>();
			}
		}
	}

	public bool HasTemporaryTarget
	{
		get
		{
			return seconds > 0f;
		}
	}

	public void ResetTemporaryTarget()
	{
		if (lastTarget)
		{
			seconds = 0f;
			TargetAccessor = lastTarget;
			lastTarget = null;
		}
	}

	public Vector3 TargetPosition
	{
		get
		{
			Vector3 position = TargetAccessor.position;
			position -= Vector3.forward * 10f;
			// The point is taken 10 units back along z and converted to viewport space, so yOffset
			// is a fraction of the screen height; for example, 0.1 shifts the target by a tenth of
			// the view.
			position = Camera.main.WorldToViewportPoint(position);
			position.y += yOffset;
			return Camera.main.ViewportToWorldPoint(position);
		}
	}

    public void ZoomToTarget(float zoom, float time, AnimationCurve ovCurve = null, bool ovMirror = true)
	{
		zoomdistance = zoom;
		zoomtime = time;
		zoomprogress = 0;
        _zoomOverrideCurve = ovCurve;
        _zoomOverrideMirrorCurve = ovMirror;
        useClassicZoom = false;
	}

	public void ClassicZoom(float zoom, float time, float damping = 1)
	{
		zoomdistance = zoom;
		zoomtime = time;
		zoomdamping = damping;
		zoomchop = 0.1f;
		choppertime = 0;
		progress = 0;

		useClassicZoom = true;
	}

	public void ZoomToTarget()
	{
		ZoomToTarget(2f, 5f, null, true);
	}

	public void ResetZoom(bool resetPosition = false)
	{
		// A negative time stops both zoom modes.
		zoomtime = -1;
		GetComponent<Camera>().orthographicSize = 5;
		if (resetPosition)
		{
			hasStarted = false;
		}
		zoomprogress = 0;
	}

	public bool IsZooming()
	{
		if (zoomtime > 0)
		{
			if (!useClassicZoom)
			{
				if (zoomprogress < zoomtime)
				{
					return true;
				}
			}
			else return true;
		}
		return false;
	}

	/// <summary>
	/// Fixed steps are used because Zooming and the following code run from FixedUpdate.
	/// </summary>
	float DeltaTime { get { return Time.fixedDeltaTime; } }

	void Zooming()
	{
		if (!MenuMgr.GetInstance())
			return;
		if (FullMotionVideo.GetInstance() && FullMotionVideo.GetInstance().CurrentVideoType() == typeof(FullMotionVideo.NarrationVideo))
		{
			return;
		}
		if (!useClassicZoom)
		{
			if (zoomprogress < zoomtime)
			{
				zoomprogress += DeltaTime;
				float t = zoomprogress;

                if(_zoomOverrideMirrorCurve)
                {
                    // With mirroring, t rises from 0 to 1 over the first half and falls back to 0
                    // over the second half; with zoomtime 4, both progress 1 and progress 3 give t
                    // = 0.5.
                    float halfzt = zoomtime / 2;
                    if (t > halfzt) { t -= halfzt; t = halfzt - t; }
                    t = t / (halfzt);
                }
                else
                    t = t / (zoomtime);

                if(_zoomOverrideCurve != null)
                    t = _zoomOverrideCurve.Evaluate(t);
                else 
                    t = zoomCurve.Evaluate(t);

				if (MenuMgr.GetInstance().RetroCamera > 0)
				{
					t = Mathf.Round(t * zoomchopper) / zoomchopper;
				}
				// The curve value blends from the base size 5 toward zoomdistance, and the size
				// returns to 5 once the time has run out.
				GetComponent<Camera>().orthographicSize = Mathf.Lerp(5f, zoomdistance, t);
			}
			else
			{
				GetComponent<Camera>().orthographicSize = 5;
			}
		}
		else
		{
            Camera cam = this.GetComponent<Camera>();
			int retro = MenuMgr.GetInstance().RetroCamera;
			float eps = 0.01f;
			switch (retro)
			{
				case 0:
					if (zoomtime > 0)
					{
						// The size eases toward the goal by a fixed fraction, atan(step ×
						// damping), each step, and snaps to the goal once it is within 0.01.
						cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, zoomdistance, Mathf.Atan(DeltaTime * zoomdamping));
						if (Mathf.Abs(cam.orthographicSize - zoomdistance) < eps)
						{
							cam.orthographicSize = zoomdistance;
						}
						zoomtime = zoomtime - DeltaTime;
					}
					else if (zoomdistance != 5)
					{
						// After the timer runs out, the size drifts back toward 5.
						cam.orthographicSize = Mathf.LerpAngle(cam.orthographicSize, 5, DeltaTime);
						if (Mathf.Abs(cam.orthographicSize - 5f) < eps)
						{
							cam.orthographicSize = 5f;
						}
					}
					else cam.orthographicSize = 5;
					break;
				default:
					if (zoomtime > 0)
					{
						zoomtime -= DeltaTime;
						// Each time choppertime passes 0.1, progress rises by 0.1 and the size
						// jumps, which gives a stepped zoom.
						choppertime += (DeltaTime / zoomtime);
						if (choppertime > zoomchop)
						{
							choppertime = 0;
							progress += zoomchop;
							cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, zoomdistance, progress);
							zoomtime -= DeltaTime;
						}
					}
					else if (cam.orthographicSize != 5)
						cam.orthographicSize = 5;
					break;
			}
		}
	}

	private void FixedUpdate()
	{
		// While the video menu is open, the camera neither zooms nor moves.
		if (MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(FullMotionVideo.GetInstance()))
		{
			return;
		}
		Zooming();
		if (lastTarget)
		{
			seconds -= DeltaTime;
			// A temporary target ends on timeout or as soon as its object is deactivated or destroyed.
			if (seconds < 0f || !TargetAccessor || !TargetAccessor.gameObject.activeSelf)
			{
				TargetAccessor = lastTarget;
				lastTarget = null;
				seconds = -1f;
			}
		}
		// An invisible Route hands the camera back to the saved target unless the Route asks to
		// keep it.
		if (TargetAccessor && rt && !rt.GetVisible() && !rt.retainCameraTargetingWhenInvisible)
		{
			TargetAccessor = lastTarget;
			lastTarget = null;
			seconds = 0f;
		}
		if (TargetAccessor)
		{
			pos = TargetPosition;
			if (!hasStarted)
			{
				base.transform.position = pos;
				hasStarted = true;
			}
			if (useTetheredFollowing)
			{
				Vector3 move = pos - base.transform.position;
				// The tether keeps the camera no more than maxTetherDistance from the goal,
				// pulling it in at once if it falls further behind.
				if (move.magnitude > maxTetherDistance)
				{
					base.transform.position = pos - move.normalized * maxTetherDistance;
					move = pos - base.transform.position;
				}
				// The remaining move is capped per step; with 2.75 and a 0.02 s step, that is
				// 0.055 units.
				if (move.magnitude > maxFollowStep * DeltaTime)
				{
					move = move.normalized * maxFollowStep * DeltaTime;
				}
				base.transform.Translate(move);
			}
			else if (MenuMgr.GetInstance() && MenuMgr.GetInstance().RetroCamera == 1)
			{
				// Retro setting 1 fixes the camera exactly on the goal.
				base.transform.position = pos;
			}
			else
			{
				// Otherwise each step covers step × speed of the remaining gap; for example, 0.02
				// × 10 closes 20%.
				base.transform.position = Vector3.Lerp(base.transform.position, pos, DeltaTime * speed);
			}
		}
	}
}
