/*
 * Saves nothing. On load it relaunches the sibling AnimationSequencerSys, but only while this
 * GameObject is active in the hierarchy.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SavingInstance_AniSeq_PlayOnLoad : SavingInstance_Base {
	public override string Save() {
		return string.Empty;
	}

	public override void Load(string data) {
		if (!gameObject.activeInHierarchy) { return; }
		AnimationSequencerSys seq = GetComponent<AnimationSequencerSys>();

		seq.Launch ();
	}
}
