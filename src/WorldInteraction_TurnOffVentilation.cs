/*
 * World interaction that swaps the ventilation to its modified state, shows the localized break
 * message, plays a sound and then starts polling in Update. While polling, if faintedMichael and
 * runningVehicle are both active, it advances an achievement, launches the sequence and stops
 * polling. If faintedMichael is inactive while the vehicle runs, it triggers game over.
 * CutsceneEnd activates nextLevel.
 */
using UnityEngine;

public class WorldInteraction_TurnOffVentilation : WorldInteraction_Base {

	public string playerTag = "Player"; //player's gameobject tag to detect

	[System.NonSerialized]
	public bool isChecking; // if true, will run Update()

	public GameObject faintedMichael;
	public GameObject runningVehicle;
	public string nextLevel = "Setup015";

	public string michaelsKillVid;

	public GameObject premoddedState;
	public GameObject postmoddedState;
	public AnimationSequencerSys aniSequence;

	[LocalizationField]
	public string breakMessage;


	public override void Interact(GameObject user) {
		isChecking = true;

		if(premoddedState) {
			premoddedState.SetActive(false);
		}

		if(postmoddedState) {
			postmoddedState.SetActive(true);
		}

		if(MessageMgr.GetInstance()) {
			MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(LocalizationSys.GetWithKey(breakMessage), MessageMgr.MessageType.System));
		}	

		if(AudioMgr.GetInstance()) {
			AudioMgr.GetInstance().PlaySound("break_generic", false);
		}

	}

	public void CutsceneEnd() {
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}


	void Update() {
		if(isChecking) {
			if(faintedMichael) {
				if(faintedMichael.activeSelf) { // killed him
					if(runningVehicle) {
						if(runningVehicle.activeSelf) { // running

							// achievement
							if(AchievementsMgr.GetInstance()) {
								AchievementsMgr.GetInstance().AdvanceAchievement("Finally no more driving");
							}

							if(aniSequence) {
								aniSequence.gameObject.SetActive(true);
								aniSequence.Launch();
							}

							// Polling stops only on this path; the game-over branch leaves
							// isChecking set and keeps checking every frame.
							isChecking = false;
						}
					}
				} else {// oops.. michael woke up.
					if(runningVehicle) {
						if(runningVehicle.activeSelf) { // running
							if(GameOverMgr.GetInstance()) {
								GameOverMgr.GetInstance().gameOverTriggered = true;
							}
						}
					}
				}
			}	
		}
	}
}
