/*
 * Lets the player steer a held object. Interact stores the Telekinesis master and a stop time that
 * never passes. Each frame, Update moves a base position by the directional inputs, unless a 2D
 * raycast hits layerMask or the next position would leave StaticRoomBinding's visible area. The
 * object is drawn slightly above that base and swaying. Releasing the button, opening the journal
 * or calling Cancel zeroes the stop time. Update then calls Cleanup, which detaches the master and
 * snaps the object back to its base.
 */
using UnityEngine;

public class Tel_Target_Levitate : Tel_Target_Base {
	float timeToStop = 0;
	Telekinesis master = null;
	public float levitateDuration = 5F;
	public float speed = 3F;
	public LayerMask layerMask = (LayerMask)1;
	public float radius = 0.2F;
	public bool TelekinesisMaster {
		get {
			return (master != null);
		}
	}

	IndependentActivator indAct;
	public bool fireTrigger = false;
	Vector3 basePosition;

	public override void Interact(Telekinesis m) {
		// Infinity keeps timeToStop > Time.time true until Cancel resets it to zero.
		timeToStop = Mathf.Infinity;
		master = m;
		if (fireTrigger) {
			TriggerHandler.FireTrigger(gameObject, "OnTrigger", true, true);
		}
		basePosition = transform.position;
	}
	
	public override void Cancel() {
		RefreshConnectionToTheWorld ();
		timeToStop = 0;
	}

	void RefreshConnectionToTheWorld() {
		if (indAct) {
			indAct.CheckActivationStatus();
		}
	}

	// Use this for initialization
	void Start () {
		indAct = GetComponent<IndependentActivator>();
	}

	public Vector3 movVec { get; private set; }

	void OnDrawGizmos() {
		if (movVec.magnitude > 0F) {
			Gizmos.color = Color.red;
			Gizmos.DrawRay(transform.position,
			               movVec * (speed * Time.deltaTime + radius)); 
		}
	}

	Transform cache_fl;
	ActivationTrigger[] cache_actTrigs;
	void Update() {
		// Without both singletons the object neither moves nor releases.
		if (!MenuStacking.GetInstance() || !InputManager.GetInstance()) { return; }

		if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze)) { return; }

		if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.Journal)) { Cancel(); return; }

		if (InputManager.GetInstance().GetButtonUp("Telekinesis")) { Cancel (); }

		if (timeToStop > Time.time) {
			Vector3 inputVec = new Vector3(0F, 0F, 0F);
			if (InputManager.GetInstance().GetButton("Move Right")) { inputVec.x++; }
			if (InputManager.GetInstance().GetButton("Move Left")) { inputVec.x--; }
			if (InputManager.GetInstance().GetButton("Move Up")) { inputVec.y++; }
			if (InputManager.GetInstance().GetButton("Move Down")) { inputVec.y--; }
			movVec = inputVec;
 
			// The ray covers one frame's step plus radius. At speed 3 and a 0.02 s frame that is
			// 0.06 + 0.2 = 0.26 units.
			if (Physics2D.Raycast(basePosition,
			                      movVec, speed * Time.deltaTime + radius, layerMask)) {
				movVec = Vector3.zero;
				return;
			}
			if (!StaticRoomBinding.GetInstance().CheckIfVisible(basePosition + movVec * speed * Time.deltaTime)) {
				movVec = Vector3.zero;
				return;
			}
			basePosition += movVec * speed * Time.deltaTime;
			float amp_y = 0.1F;
			float amp_x = 0.05F;
			float t_x = 5F;
			// amp_x 0.05 and t_x 5 sway x by up to ±0.05, with a period of 2π/5, about 1.26 s. The
			// object stays 0.1 above the base.
			transform.position = basePosition + Vector3.up * amp_y + Vector3.right * Mathf.Sin(Time.time * t_x) * amp_x;

			if (movVec.magnitude > 0F) {
				RefreshConnectionToTheWorld();
				if (JournalMgr.GetInstance()) {
					JournalMgr.GetInstance().stats.AddTelekinesisDistance(movVec.magnitude * speed * Time.deltaTime);
				}
			}
		} else {
			Cleanup();
		}
	}

	public bool HasMaster {
		get {
			return (master != null);
		}
	}
	public void Cleanup() {
		if (master) {
			master.ClearTarget();
			master = null;
			// Restoring basePosition removes the lift and sway.
			transform.position = basePosition;
		}
	}
}
