/*
 * Base for fireball-hit targets; each subclass defines its reaction in Interact.
 */
using UnityEngine;

public abstract class Combustion_Trg_Base : PowerTarget_Base {
	public abstract void Interact(Combustion master);
}
