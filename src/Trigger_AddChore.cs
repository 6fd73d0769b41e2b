/*
 * When triggered, starts an unfinished journal chore named choreName, or logs a warning if none
 * matches.
 */
using UnityEngine;

public class Trigger_AddChore : MonoBehaviour
{

	public string choreName = string.Empty;

	public void OnTrigger()
	{
		int choreIndex = -1;
		// Scanning backwards picks the highest index when several chores share the name.
		for (int i = JournalMgr.GetInstance().chores.Length - 1; i >= 0; i--)
		{
			if (JournalMgr.GetInstance().chores[i].choreName == this.choreName && !JournalMgr.GetInstance().chores[i].finished)
			{
				choreIndex = i;
				break;
			}
		}
		if (choreIndex < 0)
		{
			Debug.LogWarning("Couldn't fetch chore with name: " + this.choreName);
			return;
		}
		JournalMgr.GetInstance().StartChore(choreIndex);
	}
}
