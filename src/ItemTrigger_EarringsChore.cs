/*
 * Completes the journal chore named choreNam when triggered. It stops if the journal or chore is
 * missing, the chore is already finished, or the chore is unstarted while allowUnstarted is off.
 * Otherwise it adds the chore's progress, removes the item accepted by this object's ItemUseArea
 * and marks the chore finished. This object's BumpSpeak then says the thanks line, or else swaps
 * its topics for choreDoneLine.
 */
using UnityEngine;

public class ItemTrigger_EarringsChore : MonoBehaviour
{

	public bool allowUnstarted;

	public string choreNam = "Find earrings";

	[LocalizationField]
	public string choreDoneLine = string.Empty;

	private void Start()
	{
	}

	public void OnTrigger()
	{
		if (!JournalMgr.GetInstance())
		{
			return;
		}
		JournalMgr.Chore chore = JournalMgr.GetInstance().GetChoreByName(this.choreNam);
		if (chore == null)
		{
			return;
		}
		if (!chore.started && !this.allowUnstarted)
		{
			return;
		}
		if (chore.finished)
		{
			return;
		}
		JournalMgr.GetInstance().IncrementChoreProgress(chore.progressGain);
		if (Inventory.GetInstance())
		{
			Inventory.GetInstance().RemoveItem(base.GetComponent<ItemUseArea>().allowedItem);
		}
		// Marking it started as well covers the allowUnstarted path.
		chore.SetStarted(true);
		chore.SetFinished(true);
			
		if (chore.thanksLine.Length > 0)
		{
			BumpSpeak bumpSpeak = base.GetComponent<BumpSpeak>();
			if (bumpSpeak)
			{
				bumpSpeak.OverrideSay(chore.thanksLine);
			}
		}
		else if (this.choreDoneLine.Length > 0)
		{
			BumpSpeak bumpSpeak = base.GetComponent<BumpSpeak>();
			if (bumpSpeak)
			{
				bumpSpeak.RemoveTopic("chore");
				bumpSpeak.ReplaceTopic("normal", new string[]
				{
					this.choreDoneLine
				}, true, -1);
			}
		}
	}
}
