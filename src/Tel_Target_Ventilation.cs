/*
 * Forwards telekinesis to the assigned ventilation interaction, passing null.
 */
using UnityEngine;

public class Tel_Target_Ventilation : Tel_Target_Base {
	public WorldInteraction_TurnOffVentilation target;

	public override void Interact(Telekinesis master) {
		if (target) {
			target.Interact (null);
		}
	}
}
