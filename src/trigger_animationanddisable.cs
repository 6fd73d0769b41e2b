/*
 * Plays a keyed animation clip on trigger, optionally disabling the 2D collider first, then
 * deactivates the object after the clip's computed length. An optional per-frame check also
 * deactivates it once the collider is off and no animation is playing.
 */
using UnityEngine;

public class Trigger_AnimationAndDisable : MonoBehaviour {

	public string animationClip;

	public bool disableColliders;

	
	Collider2D _ccol;
	
	/// <summary>
	/// Fetched on first access and fetched again whenever the cached reference is missing.
	/// </summary>
	private Collider2D CurCollider
	{
		get	{
			if (!_ccol)	{
				_ccol = GetComponent<Collider2D>();
			}
			return _ccol;
		}
    }

	AnimationSystem _casys = null;
	private AnimationSystem CurAniSys
	{
		get	{
			if (!_casys)	{
				_casys = GetComponent<AnimationSystem>();
			}
			return _casys;
		}
    }

	public bool disableIfColliderIsDisabledAndNoAnimationIsPlaying = false;

	void Update() {
		if (disableIfColliderIsDisabledAndNoAnimationIsPlaying) {
			if (CurAniSys && !CurAniSys.isPlaying) {
				if (CurCollider && !CurCollider.enabled) {
					DisableGO();
				}
			}
		}
	}

	void DisableGO()
	{
		gameObject.SetActive (false);
	}

	public void OnTrigger()
	{
		if (disableColliders && CurCollider) {
			CurCollider.enabled = false;
		}

		if (CurAniSys != null) {
		  AnimationDBclip clip = CurAniSys.GetByKey(animationClip);
		  CurAniSys.Play(clip, 0);

		  // frameTime is used as a rate here: 8 sprites with frameTime 10 give 8 × 0.1 = 0.8
		  // seconds.
		  float delay = clip.spriteList.Count * (1.0f/clip.frameTime);

		  Invoke("DisableGO", delay);
		}
    }
}
