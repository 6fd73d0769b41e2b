using UnityEngine;

/// <summary>
/// Sets the animation prefix for the DS characters that can go bad (pregnant)
/// </summary>
public class Trigger_SetAnimationPrefix : MonoBehaviour {
	public string newPrefix;
	public NpcAnimationMgr targetAniMgr ;
	
	public bool clearPrevious;
	
	public void OnTrigger() {
		NpcAnimationMgr anim = targetAniMgr;
		// Falls back to a manager on this object; nothing happens if neither exists.
		if (!anim) anim = this.gameObject.GetComponent<NpcAnimationMgr>();
		
		if (anim) {
			if (clearPrevious)
				anim.StopPlayback();
			anim.Prefix = newPrefix;
		}
	}
}
