using UnityEngine;

public class Tel_Target_Lagel : Tel_Target_Base {
	PriestAI ai;

	void Start() {
		ai = GetComponent<PriestAI>();
	}

	public override void Interact(Telekinesis master) {
		if (ai) {
			// A priest that is still staggered cannot be thrown again.
			if (ai.staggerSustainsLeft > 0) { return; }
			// Throws away from the player; normalizing keeps the push at 5 units whatever the
			// distance.
			ai.Throw((transform.position - Movement.GetInstance().transform.position).normalized * 5F, 1F);
		}
	}
}
