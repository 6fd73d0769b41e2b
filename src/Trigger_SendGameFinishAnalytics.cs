using UnityEngine;

/// <summary>
/// Trigger SendGameFinish - sends the current playtime to the analytics service (only if the opt in was true)
/// </summary>
public class Trigger_SendGameFinishAnalytics : MonoBehaviour {

	public void OnTrigger() {
		// Statistics are sent first; the analytics manager decides whether anything goes out.
		JournalMgr.Statistics.AnalyticsSendStats();

		if (GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics()) {
			UniversalAnalytics.LogEvent("Game", "finished");
			// The count is read before incrementing, so the first finish logs as finish_0.
			int e_count = AchievementLocalStorageSys.GetInstance().GetCountUses("game_ends");
			AchievementLocalStorageSys.GetInstance().AddCountUse("game_ends");
			// Play time in whole minutes; e.g. 2 h 15 min gives 135.
			int totalMinPlay = JournalMgr.GetInstance().stats.hoursPlayed*60 + JournalMgr.GetInstance().stats.minutesPlayed;
			UniversalAnalytics.LogEvent("GameFinishes", "finish_"+e_count.ToString(), totalMinPlay.ToString(), totalMinPlay);
		}
	}
}
