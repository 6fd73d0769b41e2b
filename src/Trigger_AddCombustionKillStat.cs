/*
 * When triggered, records a combustion kill in the journal stats if a journal exists.
 */
using UnityEngine;

public class Trigger_AddCombustionKillStat : MonoBehaviour
{

	public void OnTrigger()
	{
		if (JournalMgr.GetInstance())
		{
			JournalMgr.GetInstance().stats.AddCombustionKill();
		}
	}
}
