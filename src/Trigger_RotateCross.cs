/*
 * Turns a cross between an upright angle and a downward angle. OnTrigger flips isUpright and
 * starts a timed turn, and Update interpolates the rotation and tint from the time left until
 * endTime. Init reads the starting state from the current angle, and SetUpright changes state with
 * no animation.
 */
using UnityEngine;

/// <summary>
/// This trigger is responsible for changing the orientation of an entire cross
/// </summary>
public class Trigger_RotateCross : MonoBehaviour {

	/// <summary>
	/// Depth-first search of this transform and its children for the first enabled SpriteRenderer.
	/// </summary>
	SpriteRenderer GetSpriteRenderer(Transform tra = null) {
		if (tra == null) tra = transform;

		SpriteRenderer r = tra.GetComponent<SpriteRenderer>();
		if (r && r.enabled) return r;

		for (int i=0; i<tra.childCount; ++i) {
			SpriteRenderer ir = GetSpriteRenderer(tra.GetChild(i));
			if (ir) return ir;
		}

		return null;
	}

	public bool HasInited {
		get;set;
	}

	SpriteRenderer sren;

	public void Init() {
		// Guarded so other code can call Init before Start without it running twice.
		if (HasInited) return;
		HasInited = true;

		sren = GetSpriteRenderer();

		if (!crossTransform) crossTransform = transform;

		isUpright = true;
		
		// With the defaults (0 upward, 180 downward), a z angle above 90 counts as downward.
		if (rotationDownwards > 90) {
			if (crossTransform.localEulerAngles.z > 90) {
				isUpright = false;
			}
		} else {
			if (crossTransform.localEulerAngles.z < 90) {
				isUpright = false;
			}
		}
	}

	void Start() {
		Init();
	}

	public Vector3 GetPos() {
		return transform.position;
	}

	public float rotationUpwards = 0;
	public float rotationDownwards = 180;
	public bool isUpright = true;
	public float rotationSpeed = 0.25f;
	public Transform crossTransform;

	public void SetUpright(bool upr) {
		isUpright = upr;
		// Setting endTime to now means no animation: the next Update is already at the goal.
		endTime = Time.time;
	}

	float endTime = 0;

	Color invertedColor = Color.white;
	Color normalColor = new Color32(224, 64, 64, 255);

	float flickerSpeed = 30f;

	public void OnTrigger() {
		if (MenuStacking.GetInstance().IsMenuOpen(FullMotionVideo.GetInstance())) {
			return;
		}
		
		isUpright = !isUpright;

		endTime = Time.time + rotationSpeed;

		if (!isUpright) {
			JournalMgr.GetInstance().stats.AddCrossTurnCount();
		}

		if (AudioMgr.GetInstance()) {
			AudioMgr.GetInstance().PlaySound("cross_turn",false,1f);
		}
	}
		
	void Update() {

		if (!gameObject.activeInHierarchy) return;

		float rot = 0;

		float ispeed = (1f/ rotationSpeed);

		Color newColor;
		// leftPct is 1 when a turn starts and 0 at endTime. Lerp clamps, so after endTime the pose
		// stays at the goal. For example, with rotationSpeed 0.25, 0.125 s after turning upright
		// gives leftPct 0.5 and rot 90 with the defaults.
		float leftPct = (endTime - Time.time) * ispeed; // 0 =goal metric
		if (isUpright) {
			rot = Mathf.Lerp(rotationUpwards,rotationDownwards,leftPct);
			newColor = Color.Lerp(normalColor,invertedColor,leftPct);
		} else {
			rot = Mathf.Lerp(rotationDownwards, rotationUpwards,leftPct);
			newColor = Color.Lerp(invertedColor,normalColor,leftPct);
		}

		crossTransform.localEulerAngles = new Vector3(0,0,rot);
		// While a menu is open the tint is forced to white.
		if (MenuStacking.GetInstance().IsMenuOpen()) {
			newColor = invertedColor;
		}

		// flicker
		if (sren) sren.color = Color.Lerp(Color.white,newColor,Mathf.Sin(Time.time*flickerSpeed)*0.5f+0.5f);

	}
}
