/*
 * Sets this object's local position from a table keyed by the current animation name of its
 * AnimationSystem, falling back to the origin for unlisted names.
 */
using UnityEngine;

public class AnimationBasedOffset : MonoBehaviour {
	[System.Serializable]
	public class DataSet{
		public string animationName;
		public Vector3 localPos;
	}

	public DataSet[] animationList;
	AnimationDBclip oldClip;
	AnimationSystem aniSys;

	void Start () {
		aniSys = GetComponent<AnimationSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if(aniSys == null) return;

		// The lookup runs only when the clip reference changes, so other movement of the transform
		// persists until the next clip switch.
		if(oldClip == aniSys.current) return;

		oldClip = aniSys.current;
		string aniName = aniSys.GetCurrentAnimationName();

		for(int i = 0; i < animationList.Length; i++){
			if(aniName == animationList[i].animationName){
				transform.localPosition = animationList[i].localPos;
				return;
			}
		}

		transform.localPosition = Vector3.zero;
	}
}
