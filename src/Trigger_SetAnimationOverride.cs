using UnityEngine;

/// <summary>
/// Allows ovverriding the current animation of a character. Used on the librarian. Use the EVENT_NpcReset to reset the overrides
/// </summary>
public class Trigger_SetAnimationOverride : MonoBehaviour {
	public string overrideAnim;
	public NpcAnimationMgr targetAniMgr ;
	public bool clearPrevious;

	public void OnTrigger() {
		NpcAnimationMgr anim = targetAniMgr;
		// Falls back to a manager on this object; nothing happens if neither exists.
		if (!anim) anim = this.gameObject.GetComponent<NpcAnimationMgr>();

		if (anim) {
			if (clearPrevious)
				anim.StopPlayback();
			anim.overrideAnimation = overrideAnim;
		}
	}
}
