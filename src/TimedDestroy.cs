/*
 * Destroys its GameObject after Timer seconds, counting down only in frames when no menu is open.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour {
	public float Timer = 5f;
		
	void Update () {
		if (MenuStacking.GetInstance () && MenuStacking.GetInstance ().IsMenuOpen (null))
			return;

		Timer -= Time.deltaTime;
		if (Timer < 0f)
			Destroy (gameObject);
	}
	
}
