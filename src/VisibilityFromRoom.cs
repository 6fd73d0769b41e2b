/*
 * Each frame, shows the sprite only while the linked room is active in the hierarchy and, when a
 * sequencer is set, while it is playing.
 */
using UnityEngine;

public class VisibilityFromRoom : MonoBehaviour {
	

	public GameObject room;
	SpriteRenderer ren;
	public AnimationSequencerSys requireAniSeqSysPlaying = null;

	void Start(){
		ren = GetComponent<SpriteRenderer> ();
	}

	void Update () {
		if (!room || !ren)
			return;

		bool canShow = true;
		if (requireAniSeqSysPlaying) {
			canShow = requireAniSeqSysPlaying.IsPlaying;
		}

		ren.enabled = room.activeInHierarchy && canShow;
	}
}
