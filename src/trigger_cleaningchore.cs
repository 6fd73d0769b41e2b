/*
 * On trigger, counts one use toward a named journal chore. A missing, finished, or unstarted
 * chore, unless unstarted ones are allowed, plays the failure sound and stops. Otherwise it plays
 * success, raises both chore and journal progress, removes the item and shows a message.
 */
using UnityEngine;


public class Trigger_CleaningChore : MonoBehaviour {

	public string choreNam = "Clean room";
	public bool removeItem = true;

	public bool allowCompletionWithoutChoreStart = false;

	public void OnTrigger()
	{
		if (!JournalMgr.GetInstance()) {
			return;
		}

		JournalMgr.Chore chore = JournalMgr.GetInstance().GetChoreByName(choreNam); 

		bool fail = false;

		if (chore == null) {
			fail = true;
		}

		if (!fail && !allowCompletionWithoutChoreStart && !chore.started) {
			fail = true;
		}

		if (!fail && chore.finished) {
			fail = true;
		}

		if (fail) {
			ItemUseArea usearea = GetComponent<ItemUseArea>();
			if (usearea) {
				usearea.Sound_Failure();
			}

			return;
		}


		// Makes a chore completed without being started count as started.
		chore.started = true;

		ItemUseArea area = GetComponent<ItemUseArea>();
		if (area) {
			area.Sound_Success();
		}

		chore.SetProgress(chore.progress+1);
		JournalMgr.GetInstance().IncrementChoreProgress(chore.progressGain);

		Inventory inv = Inventory.GetInstance();

		if (removeItem && inv) {
			// Expects an ItemUseArea on this object whenever an item is removed.
			inv.RemoveItem(GetComponent<ItemUseArea>().allowedItem);
		}

		if (inv) {
			inv.ShowMessage(LocalizationSys.GetWithKey("ID1187"));
		}

		// With itemsRequired 3, the third accepted use finishes it, and later uses fail at the
		// finished check.
		if (chore.progress >= chore.itemsRequired)	{
		    chore.SetFinished(true);

			if (chore.thanksLine.Length > 0) {
				BumpSpeak bump = GetComponent<BumpSpeak>();
				if (bump) {
					bump.OverrideSay(chore.thanksLine);
				}
			}
		}

	}
}
