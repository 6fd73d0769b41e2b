using UnityEngine;

public class Tel_Target_Lagel : Tel_Target_Base {
	PriestAI ai;

	void Start() {
		ai = GetComponent<PriestAI>();
	}

	public override void Interact(Telekinesis master) {
		if (ai) {
			// While his cross holds, the push only staggers the priest back, one sustain at a time.
			if (ai.staggerSustainsLeft > 0) { ai.StaggerBack(transform.position - Movement.GetInstance().transform.position); return; }
			// Throws away from the player; normalizing keeps the push at 5 units whatever the
			// distance.
			ai.Throw((transform.position - Movement.GetInstance().transform.position).normalized * 5F, 1F);
		}
	}
}
