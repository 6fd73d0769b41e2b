/*
 * On telekinesis, sets trg's active state to dst_state if trg is assigned.
 */
using UnityEngine;

public class Tel_Target_DisableObject : Tel_Target_Base {
	public GameObject trg;
	public bool dst_state;

	public override void Interact(Telekinesis m) {
		if (trg) { trg.SetActive(dst_state); }
	}
}
