/*
 * Advances or sets a chapter's kill-page hints a single time, once that page shows at least
 * requiredCountToAdvance hints or no count is required. Until the count is met, it retries itself
 * every second through InvokeRepeating. On success it cancels the repeat and optionally
 * deactivates its object.
 */
using UnityEngine;

public class Trigger_AdvanceJournal : MonoBehaviour
{

	public bool hasAdvanced;

	public bool invokeRunning;

	public bool disableOnUse;

	public int requiredCountToAdvance = -1;

	public int requiredChapter = -1;

	public int advanceCount = 1;

	public int setCount = -1;

	public int chapterOverride = -1;

	public bool useInvokingIfNotActivated = true;
	
	public void OnTrigger()
	{
		if (this.hasAdvanced)
		{
			return;
		}
		if (JournalMgr.GetInstance())
		{
			int chapter = JournalMgr.GetInstance().currentChapter;
			if (chapterOverride >= 0)
			{
				chapter = chapterOverride;
			}
			
			if (requiredChapter >= 0 && requiredChapter != chapter)
			{
				return;
			}
			
			if (chapter >= JournalMgr.GetInstance().killPages.Length)
			{
				return;
			}
			
			// Example: requiredCountToAdvance = 3 with 2 hints visible starts the one-second
			// retry, and the retry advances the journal once 3 hints are visible.
			if (this.requiredCountToAdvance <= JournalMgr.GetInstance().killPages[chapter].hintsVisible || this.requiredCountToAdvance < 0)
			{
				if (setCount >= 0)
				{
					JournalMgr.GetInstance().SetJournal(chapter, setCount);
				}
				else
				{
					JournalMgr.GetInstance().AdvanceJournal(chapter, this.advanceCount);
				}
				
				CancelInvoke("OnTrigger");
				this.invokeRunning = false;
				this.hasAdvanced = true;
				
				if (disableOnUse) gameObject.SetActive(false);
			}
			else if (!this.invokeRunning && this.useInvokingIfNotActivated)
			{
				base.InvokeRepeating("OnTrigger", 1f, 1f);
				this.invokeRunning = true;
			}
		}
	}
}
