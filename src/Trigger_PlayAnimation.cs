using UnityEngine;

/// <summary>
/// Fires an animation registered in the animation system.
/// </summary>
public class Trigger_PlayAnimation : MonoBehaviour {

	public string animationName;

	public GameObject target;

	public void OnTrigger() {

		// Falls back to this object when no target is set.
		GameObject newTarget = (target != null)?(target):(this.gameObject);
		AnimationSystem sys = newTarget.GetComponent<AnimationSystem>();

		if (sys) {
			// Stops the current animation before starting the one named by key.
			sys.Stop();
			sys.Play(sys.GetByKey(animationName));
		}
	}
}
