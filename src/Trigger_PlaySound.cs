using UnityEngine;

/// <summary>
/// Plays a sound, optionally only while a linked NPC is visible.
/// </summary>
public class Trigger_PlaySound : MonoBehaviour {

	public string soundName;

	public Route linkToNPC;

	public void OnTrigger() {
		// With a linked NPC, the sound plays only while that NPC is visible.
		if (linkToNPC && !linkToNPC.GetVisible()) {
			return;
		}

		if (AudioMgr.GetInstance()) {
			AudioMgr.GetInstance().PlaySound(soundName,false,1f);
		}
	}
}
