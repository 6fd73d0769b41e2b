/*
 * On trigger, if the player holds the rat poison and no delayed alerter is alerted, hides an
 * object, starts a fade and activates the next setup one second later. The in-progress flag blocks
 * repeat triggers until then.
 */
using UnityEngine;

public class Trigger_EndLevel005_night : MonoBehaviour {

	public string nextLevel = "Setup005_day";
	public GameObject disableObject;

	private bool inProgress = false;

	void Start ()
	{
		// A load during the one-second wait cancels the pending setup change.
		SavingManager.GetInstance().OnLoaded += delegate() {
			if (inProgress) {
				inProgress = false;
				CancelInvoke("internal_Proceed");
			}
		};
	}

	void internal_Proceed()
	{
		inProgress = false;
		SetupManager.GetInstance().ActivateSetup(nextLevel);
	}

	public void OnTrigger()
	{
		if (inProgress)	{
			return;
		}

		if (Inventory.GetInstance().HasItem(typeof(inv_item_Ratpoison))) {

			Confu_Trg_DelayedAlert[] alerters = FindObjectsOfType<Confu_Trg_DelayedAlert>();
			
			// Any alerted NPC blocks the level end.
			for (int i = 0; i < alerters.Length; i++) {
				if (alerters[i].alert) {
					return;
				}
			}

			if (disableObject) {
				disableObject.SetActive(false);
			}

			inProgress = true;

			Invoke("internal_Proceed", 1.0f);

			BlindfoldFadeSys.GetInstance().StartFade(true);
		}
	}
}
