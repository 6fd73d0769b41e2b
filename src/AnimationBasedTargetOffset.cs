/*
 * Returns the configured offset only while an AnimationSystem on this object or a child plays the
 * named animation, else zero; that system is found lazily and cached.
 */
using UnityEngine;

public class AnimationBasedTargetOffset : TargetOffsetter {
	public string aniName;
	public Vector3 offset;

	AnimationSystem _anisys;

	AnimationSystem AniSys{
		get{
			if(_anisys == null){
				_anisys = GetComponentInChildren<AnimationSystem>();
			}

			return _anisys;
		}
	}

	public override Vector3 GetCurrentOffset ()
	{
		if(AniSys != null && AniSys.GetCurrentAnimationName() == aniName){
			return offset;
		}

		return Vector3.zero;
	}
}
