/*
 * When triggered, queues a one-line tutorial message in the dialog box and logs it to the journal.
 * Nothing happens if a video menu is open or a dialog is playing.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour {

	float canPlay = 0f;
	public string charName;
	public DialogMgr.CharacterName charAvatar;
	public float firstTimeActivationDelay =0f;
	bool firstRun = false;
	[LocalizationField]
	public string line;
	float playDelays = 5f;


	public void OnTrigger(){
		if (FullMotionVideo.GetInstance ().IsMenuOpen ())
			return;
		
		// With a delay of 2 at Time.time 10, the first trigger only arms the timer. Triggers
		// before 12 are then ignored.
		if (firstTimeActivationDelay > 0 && !firstRun) {
			canPlay = Time.time + firstTimeActivationDelay;
			firstRun = true;
			return;
		}

		if (Time.time < canPlay)
			return;

		// The 5-second cooldown starts even if the dialog manager below is missing or busy.
		canPlay = Time.time + playDelays;
		if (!DialogMgr.GetInstance ())
			return;

		if (DialogMgr.GetInstance ().IsPlaying ())
			return;

		string finalName = string.Empty;
		if (charName != string.Empty) {
			finalName = charName + ": ";
		}
		string fCharName = finalName;
		string fLine = line;
		string fImage = string.Empty;
		
		if (JournalMgr.GetInstance ())
			JournalMgr.GetInstance ().RegisterLine (fCharName, fLine, fImage);
		
		DialogMgr.GetInstance ().AddToQueue (new DialogMgr.DialogData (charAvatar, fCharName, fLine, fImage, null, false), true);
	}

}
