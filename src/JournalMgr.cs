/*
 * Runs the in-game journal: a menu that keeps play statistics and achievement triggers, a rolling
 * history of spoken lines, chore progress that unlocks an item at each 100 points up to 300, and
 * per-chapter kill pages whose hints are revealed over time. Other code reaches it through the
 * singleton from GetInstance, calling the Statistics methods, RegisterLine, StartChore,
 * IncrementChoreProgress, AdvanceJournal and SetJournal. Several of these raise a notification
 * icon that remembers which page the next opening should jump to. Update polls input each frame to
 * open or close the journal, rebuilds the page contents when it opens, counts play minutes, and
 * saves the statistics every ten seconds to the achievement local storage. Start loads those
 * statistics back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Singleton menu: Awake stores the instance, and OnDestroy clears it only if it still points here,
/// then saves the stats.
/// </summary>
public class JournalMgr : Menu_Base {
	#region journal stats
	[System.Serializable]
	public class Statistics {
		public float distanceTravelledOnFoot = 0;
		public float distanceTravelledOnTricycle = 0;
		public float telekinesisDistance = 0;

		public int itemsCombined = 0;
		public int itemsCollected = 0;
		public int timesSpotted = 0;

		public int minutesPlayed = 0;
		public int hoursPlayed = 0;

		public int mindcontrols = 0;
		public int picturesTaken = 0;
		public int confuses = 0;
		public int combusts = 0;
		public int telekinesisCount = 0;
		public int failures = 0;
		public int spottings = 0;
		public int shooting = 0;
		public int journalOpenedThroughLink = 0;
		public int crossTurns = 0;
		public int combustKills = 0;

		/// <summary>
		/// Sized 17 here, but Start replaces it with an array as long as killPages, so its length
		/// follows the scene's kill pages.
		/// </summary>
		public bool[] finishedJournalPage = new bool[17];
		/// <summary>
		/// Indexed by the caller's sink number. AddSinkUse looks up its achievement once all four
		/// flags are true.
		/// </summary>
		public bool[] sinksUsed = new bool[4];
		/// <summary>
		/// Indexed by the caller's staircase number. AddStairCycling looks up its achievement once
		/// all eight flags are true.
		/// </summary>
		public bool[] stairsCycled = new bool[8];

		/// <summary>
		/// Distinct names only. AddSpokenPerson rejects duplicates, and SaveStats stores each name
		/// under a prefixed unique key.
		/// </summary>
		public List<string> peopleSpokenTo = new List<string>();

		/// <summary>
		/// Runtime-only references; SaveStats writes none of them.
		/// </summary>
		AchievementsMgr.Achievement achMarathon;
		AchievementsMgr.Achievement achTour;
		AchievementsMgr.Achievement achHoarder;

		AchievementsMgr.Achievement achCombine;

		AchievementsMgr.Achievement achPlayTwoZero;
		AchievementsMgr.Achievement achPlayFourZero;

		AchievementsMgr.Achievement achMindconLow;
		AchievementsMgr.Achievement achMindconHigh;
		AchievementsMgr.Achievement achPics;
		AchievementsMgr.Achievement achConfuLow;
		AchievementsMgr.Achievement achConfuHigh;
		AchievementsMgr.Achievement achCombustLow;
		AchievementsMgr.Achievement achCombustHigh;
		AchievementsMgr.Achievement achReader;
		AchievementsMgr.Achievement achRolling;
		AchievementsMgr.Achievement achShooting;
		AchievementsMgr.Achievement achSinks;
		AchievementsMgr.Achievement achCycleStairs;
		AchievementsMgr.Achievement achSpokenCount;
		AchievementsMgr.Achievement achCrosses;
		AchievementsMgr.Achievement achCombustKills;

		/// <summary>
		/// Multiplier from kilometres to miles. The travel checks divide the stored distance by
		/// 1000 before applying it.
		/// </summary>
		public static float kmToMiles = 0.6213712f; //1 km to miles

		/// <summary>
		/// Saves the stats into local storage.
		/// </summary>
		public void SaveStats(){
			// Unity object truthiness: the method returns early when no storage instance exists.
			if (!AchievementLocalStorageSys.GetInstance()) return;

			// Every BatchCountUse and BatchUniqueItemUse call between InitBatchSave and
			// FinalizeBatchSave belongs to one batch, so any new stat must be written inside this
			// pair.
			AchievementLocalStorageSys.GetInstance().InitBatchSave();

			// Float distances are truncated to int for storage. For example, 12.9 is stored as 12,
			// and LoadStats restores 12.
			AchievementLocalStorageSys.GetInstance().BatchCountUse("distanceFoot", (int)distanceTravelledOnFoot);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("distanceTri", (int)distanceTravelledOnTricycle);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("distanceTel", (int)telekinesisDistance);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("itemCombine", itemsCombined);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("itemCollect", itemsCollected);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("spottings", spottings);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("played_minutes", minutesPlayed);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("played_hours", hoursPlayed);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("mindcontrols", mindcontrols);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("picturesTaken", picturesTaken);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("confuses", confuses);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("combusts", combusts);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("telekinesisCount", telekinesisCount);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("failures", failures);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("shootings", shooting);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("journalOpenedThroughLink", journalOpenedThroughLink);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("crossTurns", crossTurns);
			AchievementLocalStorageSys.GetInstance().BatchCountUse("combustKills", combustKills);

			// One count per page, 1 when finished and 0 otherwise, keyed by page index. LoadStats
			// reads them back with the same keys.
			for (int i = 0; i < finishedJournalPage.Length; i++) {
				AchievementLocalStorageSys.GetInstance().BatchCountUse("journalPageFinished_"+i, finishedJournalPage[i] ? 1 : 0);
			}

			// Names are stored as unique items under a shared prefix, so LoadStats can find them
			// again with a prefix search.
			for (int i = 0; i < peopleSpokenTo.Count; i++)
			{
				AchievementLocalStorageSys.GetInstance().BatchUniqueItemUse("people_spoken_"+peopleSpokenTo[i]);
			}

			AchievementLocalStorageSys.GetInstance().FinalizeBatchSave();
		}

		/// <summary>
		/// Loads the stats from local storage.
		/// </summary>
		public void LoadStats(){
			if (!AchievementLocalStorageSys.GetInstance()) return;
			
			// Each key here must match its counterpart in SaveStats exactly.
			distanceTravelledOnFoot = AchievementLocalStorageSys.GetInstance().GetCountUses("distanceFoot");
			distanceTravelledOnTricycle = AchievementLocalStorageSys.GetInstance().GetCountUses("distanceTri");
			telekinesisDistance = AchievementLocalStorageSys.GetInstance().GetCountUses("distanceTel");
			itemsCombined = AchievementLocalStorageSys.GetInstance().GetCountUses("itemCombine");
			itemsCollected = AchievementLocalStorageSys.GetInstance().GetCountUses("itemCollect");
			spottings = AchievementLocalStorageSys.GetInstance().GetCountUses("spottings");
			minutesPlayed = AchievementLocalStorageSys.GetInstance().GetCountUses("played_minutes");
			hoursPlayed = AchievementLocalStorageSys.GetInstance().GetCountUses("played_hours");
			mindcontrols = AchievementLocalStorageSys.GetInstance().GetCountUses("mindcontrols");
			picturesTaken = AchievementLocalStorageSys.GetInstance().GetCountUses("picturesTaken");
			confuses = AchievementLocalStorageSys.GetInstance().GetCountUses("confuses");
			combusts = AchievementLocalStorageSys.GetInstance().GetCountUses("combusts");
			telekinesisCount = AchievementLocalStorageSys.GetInstance().GetCountUses("telekinesisCount");
			failures = AchievementLocalStorageSys.GetInstance().GetCountUses("failures");
			shooting = AchievementLocalStorageSys.GetInstance().GetCountUses("shootings");
			journalOpenedThroughLink = AchievementLocalStorageSys.GetInstance().GetCountUses("journalOpenedThroughLink");
			crossTurns = AchievementLocalStorageSys.GetInstance().GetCountUses("crossTurns");
			combustKills = AchievementLocalStorageSys.GetInstance().GetCountUses("combustKills");

			// Any stored count above zero marks the page finished. The loop covers the array as
			// resized in Start, which runs before LoadStats.
			for (int i = 0; i < finishedJournalPage.Length; i++) {
				finishedJournalPage[i] = AchievementLocalStorageSys.GetInstance().GetCountUses("journalPageFinished_"+i) > 0;
			}

			// The prefix must match the one in SaveStats. Its length is cut from each found key to
			// recover the bare name, so the key people_spoken_X yields X.
			string spPrefix = "people_spoken_";
			string[] peopleList = AchievementLocalStorageSys.GetInstance().GetUniquesArrayWithSearch(spPrefix);
			// Cleared first, so loading replaces the list instead of appending to it.
			peopleSpokenTo.Clear();
			for (int i = 0; i < peopleList.Length; i++)
			{
				peopleSpokenTo.Add(peopleList[i].Substring(spPrefix.Length));
			}
		}

		/// <summary>
		/// Analytics the send stats.
		/// </summary>
		public static void AnalyticsSendStats(){
			// Static, so it reads the live instance's stats. It returns quietly when analytics are
			// off or no journal exists.
			if (!GoogleAnalyticsMgr.GetInstance().AllowSendingAnalytics()) return;
			if (!JournalMgr.GetInstance()) return;

			// Distances are rounded to the nearest whole number before logging, whereas SaveStats
			// truncates them.
			UniversalAnalytics.LogEvent("stats", "travel_on_foot", Mathf.RoundToInt(JournalMgr.GetInstance().stats.distanceTravelledOnFoot).ToString());
			UniversalAnalytics.LogEvent("stats", "travel_on_tricycle", Mathf.RoundToInt(JournalMgr.GetInstance().stats.distanceTravelledOnTricycle).ToString());
			UniversalAnalytics.LogEvent("stats", "items_combined", JournalMgr.GetInstance().stats.itemsCombined.ToString());
			UniversalAnalytics.LogEvent("stats", "items_collected", JournalMgr.GetInstance().stats.itemsCollected.ToString());

			// Reports the total in minutes; for example, 2 hours and 15 minutes log as 135.
			UniversalAnalytics.LogEvent("stats", "playtime_minutes", (JournalMgr.GetInstance().stats.hoursPlayed*60+JournalMgr.GetInstance().stats.minutesPlayed).ToString());

			UniversalAnalytics.LogEvent("stats", "mind_controls", JournalMgr.GetInstance().stats.mindcontrols.ToString());
			UniversalAnalytics.LogEvent("stats", "confuses", JournalMgr.GetInstance().stats.confuses.ToString());
			UniversalAnalytics.LogEvent("stats", "combusts", JournalMgr.GetInstance().stats.combusts.ToString());
			UniversalAnalytics.LogEvent("stats", "telekinesis_count", JournalMgr.GetInstance().stats.telekinesisCount.ToString());
			UniversalAnalytics.LogEvent("stats", "telekinesis_distance", Mathf.RoundToInt(JournalMgr.GetInstance().stats.telekinesisDistance).ToString());
			UniversalAnalytics.LogEvent("stats", "pictures_taken", JournalMgr.GetInstance().stats.picturesTaken.ToString());
			UniversalAnalytics.LogEvent("stats", "shootings", JournalMgr.GetInstance().stats.shooting.ToString());
			UniversalAnalytics.LogEvent("stats", "spottings", JournalMgr.GetInstance().stats.spottings.ToString());
			UniversalAnalytics.LogEvent("stats", "failures", JournalMgr.GetInstance().stats.failures.ToString());

			UniversalAnalytics.LogEvent("stats", "journalOpenedThroughLink", JournalMgr.GetInstance().stats.journalOpenedThroughLink.ToString());
			UniversalAnalytics.LogEvent("stats", "crossTurns", JournalMgr.GetInstance().stats.crossTurns.ToString());
			UniversalAnalytics.LogEvent("stats", "combustKills", JournalMgr.GetInstance().stats.combustKills.ToString());
		}

		/// <summary>
		/// This function is responsible for checking if some achievements
		/// were fulfilled, and then update the achievement progress.
		/// </summary>
		public void CheckAchievementFullfills(){
			// Advances only when the storage instance exists, all three unique items are recorded
			// and an achievement manager exists. The checks short-circuit in that order.
			if (AchievementLocalStorageSys.GetInstance() &&
				AchievementLocalStorageSys.GetInstance().CheckUniqueItemUse("suicide_James") &&
				AchievementLocalStorageSys.GetInstance().CheckUniqueItemUse("suicide_Antonio") &&
				AchievementLocalStorageSys.GetInstance().CheckUniqueItemUse("suicide_Jovita") &&
				AchievementsMgr.GetInstance()) {
				AchievementsMgr.GetInstance().AdvanceAchievement("Dr. Kevorkian", 1);
			}
		}

		#region additions
		/// <summary>
		/// A linear scan keeps the list free of duplicates, so Count equals the number of distinct
		/// names.
		/// </summary>
		public void AddSpokenPerson(string name){
			for (int i = 0; i < peopleSpokenTo.Count; i++) {
				if (peopleSpokenTo[i] == name)
					return; //make sure it's unique
			}
			
			peopleSpokenTo.Add (name); //if not added, add it

			// The check runs only on the call that adds the tenth distinct name.
			if (peopleSpokenTo.Count == 10 && AchievementsMgr.GetInstance() && achSpokenCount == null) {
				achSpokenCount = AchievementsMgr.GetInstance().GetByName("There is no answer");

				if (achSpokenCount != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achSpokenCount, 1);
			}
		}

		public void AddStairCycling(int ind){
			// ind must be between 0 and 7, or the array access throws. The flag is set even when
			// no achievement manager exists.
			stairsCycled[ind] = true;
			if (AchievementsMgr.GetInstance() && achCycleStairs == null) {
				// Any false slot ends the method, so the lookup runs only once all eight slots are
				// set.
				for (int i = 0; i < stairsCycled.Length; i++) {
					if (stairsCycled[i] == false) //if at least one hasn't been activated, return
						return;
				}

				Debug.Log ("staircycle achievement");
				achCycleStairs = AchievementsMgr.GetInstance().GetByName("Cyclocross");
				
				if (achCycleStairs != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achCycleStairs, 1);
			}
		}

		public void AddSinkUse(int ind){
			// ind must be between 0 and 3. The flag is recorded before any achievement check.
			sinksUsed[ind] = true;
			if (AchievementsMgr.GetInstance() && achSinks == null) {
				for (int i = 0; i < sinksUsed.Length; i++) {
					if (sinksUsed[i] == false)
						return;
				}

				Debug.Log ("sink achievement");
				achSinks = AchievementsMgr.GetInstance().GetByName("Right down the drain.");
				
				if (achSinks != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achSinks, 1);
			}
		}

		public void AddShooting(){
			shooting++;
			// Equality test, so the achievement is checked only on the call that brings the count
			// to exactly 5.
			if (shooting == 5 && AchievementsMgr.GetInstance() && achShooting == null) {
				achShooting = AchievementsMgr.GetInstance().GetByName("Screw hiding.");
				
				if (achShooting != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achShooting, 1);
			}
		}

		/// <summary>
		/// Adds the spotting, and handles achievement logic for spottings.
		/// </summary>
		public void AddSpotting(){
			// Like AddShooting: the check happens only on the call that brings the count to
			// exactly 5.
			spottings++;
			if (spottings == 5 && AchievementsMgr.GetInstance() && achRolling == null) {
				achRolling = AchievementsMgr.GetInstance().GetByName("They see me rollin.");

				if (achRolling != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achRolling, 1);
			}
		}

		public void AddJournalOpenedThroughLinkCount(){
			journalOpenedThroughLink++;
			// Checked only when the count lands on exactly 20.
			if (journalOpenedThroughLink == 20 && AchievementsMgr.GetInstance() && achReader == null) {
				Debug.Log ("read achievement");
				achReader = AchievementsMgr.GetInstance().GetByName("We got ourselves a reader");

				if (achReader != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achReader, 1);
			}
		}

		public void AddCrossTurnCount(){
			crossTurns++;
			if (crossTurns == 5 && AchievementsMgr.GetInstance() && achCrosses == null) {
				Debug.Log ("cross achievement");
				achCrosses = AchievementsMgr.GetInstance().GetByName("Are You There God? It's Me, Lucius");

				if (achCrosses != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achCrosses, 1);
			}
		}

		public void AddCombustionKill(){
			combustKills++;
			// Uses >= rather than ==, so every call from the fifth onward checks again until a
			// lookup succeeds and sets the field.
			if (combustKills >= 5 && AchievementsMgr.GetInstance() && achCombustKills == null) {
				Debug.Log ("combust kill achievement");
				achCombustKills = AchievementsMgr.GetInstance().GetByName("Pyromaniac");

				if (achCombustKills != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achCombustKills, 1);
			}
		}

		/// <summary>
		/// Indexes below zero or beyond the flags array are ignored without error.
		/// </summary>
		public void SetPageAsRead(int pg){
			if (pg < 0)
				return;

			if (pg >= finishedJournalPage.Length)
				return;

			finishedJournalPage[pg] = true;
		}

		public void AddFailure(){
			failures ++;
		}

		public void AddTelekinesisCount(){
			telekinesisCount ++;
		}

		/// <summary>
		/// Accumulates with no achievement check. SaveStats truncates the total to int.
		/// </summary>
		public void AddTelekinesisDistance(float d){
			telekinesisDistance += d;
		}

		public void AddCombustion(){
			combusts ++;
			// Two independent thresholds are tested on the same call. With == tests, each fires
			// only when the count lands exactly on 5 or 10.
			if (combusts == 5 && AchievementsMgr.GetInstance() && achCombustLow == null) {
				achCombustLow = AchievementsMgr.GetInstance().GetByName("Firestarter");

				if (achCombustLow != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achCombustLow, 1);
			}
			
			if (combusts == 10 && AchievementsMgr.GetInstance() && achCombustHigh == null) {
				achCombustHigh = AchievementsMgr.GetInstance().GetByName("Firecracker");
				
				if (achCombustHigh != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achCombustHigh, 1);
			}
		}

		public void AddConfusion(){
			confuses ++;
			// Same two-step pattern as AddCombustion, at 5 and 10 confusions.
			if (confuses == 5 && AchievementsMgr.GetInstance() && achConfuLow == null) {
				achConfuLow = AchievementsMgr.GetInstance().GetByName("Mem-error");
				
				if (achConfuLow != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achConfuLow, 1);
			}
			
			if (confuses == 10 && AchievementsMgr.GetInstance() && achConfuHigh == null) {
				achConfuHigh = AchievementsMgr.GetInstance().GetByName("Dr. Alzheimer");
				
				if (achConfuHigh != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achConfuHigh, 1);
			}
		}

		public void TakePicture(){
			picturesTaken ++;
			// Checked only when the picture count reaches exactly 20.
			if (picturesTaken == 20 && AchievementsMgr.GetInstance() && achPics == null) {
				achPics = AchievementsMgr.GetInstance().GetByName("Paparazzi");
				
				if (achPics != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achPics, 1);
			}
		}

		public void AddMindControl(){
			mindcontrols ++;
			// Same two-step pattern as AddCombustion, at 5 and 10 mind controls.
			if (mindcontrols == 5 && AchievementsMgr.GetInstance() && achMindconLow == null) {
				achMindconLow = AchievementsMgr.GetInstance().GetByName("Inside your head");
				
				if (achMindconLow != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achMindconLow, 1);
			}
			
			if (mindcontrols == 10 && AchievementsMgr.GetInstance() && achMindconHigh == null) {
				achMindconHigh = AchievementsMgr.GetInstance().GetByName("Ultimate devil mindtrick");
				
				if (achMindconHigh != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achMindconHigh, 1);
			}
		}

		public void AddMinute(){
			// Carries into hours at 60, so minutes stay within 0 to 59 if they start in range. For
			// example, 3 hours 59 minutes becomes 4 hours 0 minutes.
			minutesPlayed ++;
			if(minutesPlayed >= 60){
				minutesPlayed -= 60;
				hoursPlayed ++;
			}

			// Tested on every minute, so the whole twentieth hour qualifies. The null test stops
			// further lookups once one succeeds.
			if (hoursPlayed == 20 && AchievementsMgr.GetInstance() && achPlayTwoZero == null) {
				achPlayTwoZero = AchievementsMgr.GetInstance().GetByName("I like this game");
				
				if (achPlayTwoZero != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achPlayTwoZero, 1);
			}

			if (hoursPlayed == 40 && AchievementsMgr.GetInstance() && achPlayFourZero == null) {
				achPlayFourZero = AchievementsMgr.GetInstance().GetByName("I'm addicted");
				
				if (achPlayFourZero != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achPlayFourZero, 1);
			}
		}

		public void AddCollectedItem(){
			itemsCollected ++;
			// Uses >=, so any later collection checks again if an earlier lookup returned null.
			if (itemsCollected >= 20 && AchievementsMgr.GetInstance() && achHoarder == null) {
				achHoarder = AchievementsMgr.GetInstance().GetByName("Hoarder");

				if (achHoarder != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achHoarder, 1);
			}
		}

		public void AddCombinedItem(){
			itemsCombined ++;
			// Uses >= with a threshold of 6 combinations.
			if (itemsCombined >= 6 && AchievementsMgr.GetInstance() && achCombine == null) {
				achCombine = AchievementsMgr.GetInstance().GetByName("These things belong together");

				if (achCombine != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achCombine, 1);
			}
		}

		public void IncreaseTravelOnFoot(float t){
			distanceTravelledOnFoot += t;

			// Converts to miles and compares against 26. For example, 42000 gives 42 km, about
			// 26.1 miles, which qualifies.
			if (distanceTravelledOnFoot/1000*kmToMiles >= 26 && AchievementsMgr.GetInstance() && achMarathon == null) {
				achMarathon = AchievementsMgr.GetInstance().GetByName("Marathon");

				if (achMarathon != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achMarathon, 1);
			}
		}

		public void IncreaseTravelOnTricycle(float t){
			distanceTravelledOnTricycle += t;

			// Same conversion with a 10-mile threshold. For example, 16100 gives 16.1 km, about
			// 10.004 miles, which qualifies.
			if (distanceTravelledOnTricycle/1000*kmToMiles >= 10 && AchievementsMgr.GetInstance() && achTour == null) {
				achTour = AchievementsMgr.GetInstance().GetByName("Tour de Dante manor");
				
				if (achTour != null)
					AchievementsMgr.GetInstance().AdvanceAchievement(achTour, 1);
			}
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Inspector-wired references that Update and SetCurrentPage use without null checks.
	/// choreTexts and choreCompleteIcons are indexed in step with chores, so neither may be longer
	/// than the chores array.
	/// </summary>
	[System.Serializable]
	public class uiHook{
		public GameObject journalUI;
		public GameObject mainPage;
		public GameObject killPage;

		public Text oldLines;

		public uiLocLine chapterIndex;
		public uiLocLine behaviorPercent;
		public Text date;
		public Text chapterName;

		/// <summary>
		/// One text per hint slot. SetCurrentPage fills the first revealed slots from the page's
		/// hints and blanks the rest.
		/// </summary>
		public Text[] killHints;

		/// <summary>
		/// One tab per chapter. Tab i is shown only while i is at most currentChapter.
		/// </summary>
		public Button[] killPageLinks;

		public Text[] choreTexts;
		public Image[] choreCompleteIcons;

		public Text riddleText;
		public Text behStatus;
		public Text behPcent;

		public Image notificationIcon;
		public Button killPageCloseBtn;
		public Selectable speechLogObject;
	}

	/// <summary>
	/// Per-chapter data. hints holds localization keys shown in order, and hintsVisible counts how
	/// many are revealed. AdvanceJournal and SetJournal raise that count.
	/// </summary>
	[System.Serializable]
	public class KillPage{
		public string victimName;
		public GameObject victimObject;

		[LocalizationField]
		public string[] hints;
		[LocalizationField]
		public string riddle;

		/// <summary>
		/// Starts with one hint revealed. Start sets lastReadElementIndex to this value minus one.
		/// </summary>
		public int hintsVisible = 1;
	}

	/// <summary>
	/// Per-chore flags. isUnread is NonSerialized and is rebuilt from started after a save loads,
	/// while isFinishedRead is serialized and is also rebuilt then.
	/// </summary>
	[System.Serializable]
	public class Chore{
		public enum ReadState{
			Unread, Read
		}

		public string choreName;

		public int progressGain = 50;
		public int itemsRequired = 5;
		public bool started;

		//has achieved 100% progress
		public bool finished;

		public int progress;

		[LocalizationField]
		public string choreGive;
		[LocalizationField]
		public string thanksLine;

		[System.NonSerialized]
		public ReadState isUnread = ReadState.Unread;
		public ReadState isFinishedRead = ReadState.Unread;

		public Chore(){

		}

		public void SetStarted(bool state){
			started = state;
		}

		/// <summary>
		/// Marking a chore finished raises the main-page notification. This uses
		/// JournalMgr.GetInstance() without checking that an instance exists.
		/// </summary>
		public void SetFinished(bool state){
			finished = state;
			if (finished)
				JournalMgr.GetInstance().OpenJournalNotification(NotificationLinkTarget.MainPage);
		}

		public void SetProgress(int prog){
			progress = prog;
		}
	}

	bool[] choreUnread;
	public string currentMission;
	public string currentDate;

	/// <summary>
	/// The page the next opening should jump to. OpenJournalNotification sets it, and
	/// CloseJournalNotification resets it to None.
	/// </summary>
	NotificationLinkTarget notificationLinkTarget = NotificationLinkTarget.None;
	/// <summary>
	/// Stays true while a notification is pending, even when the icon is hidden behind visible
	/// messages.
	/// </summary>
	bool notificationIsVisible = false;

	public KillPage[] killPages;
	public Chore[] chores;
	/// <summary>
	/// Cumulative points across all chores. Each 100 points unlocks one item, and 300 unlocks all
	/// three.
	/// </summary>
	public int choreProgress = 0;

	enum NotificationLinkTarget{
		None = 0, MainPage, KillPage
	}

	/// <summary>
	/// Oldest line first; RegisterLine drops lines from the front.
	/// </summary>
	public List<JournalHistoryElement> linesHistory = new List<JournalHistoryElement>();

	public uiHook hook = new uiHook();

	public int maxLinesRemembered = 10;

	#region stats
	public Statistics stats = new Statistics();
	#endregion

	/// <summary>
	/// Index into killPages of the active chapter. The journal displays this value plus one.
	/// </summary>
	public int currentChapter = 1;

	private Transform _choreTargetObj;
	private string _oldTargetFloor = null;

	/// <summary>
	/// Hints after this index are highlighted as new when the journal opens through a kill page
	/// notification.
	/// </summary>
	int lastReadElementIndex = -1; //that's the last read line in journals .. used when showing new journals

	/// <summary>
	/// progress stage (-1 = main menu, 0+ kill pages)
	/// </summary>
	public int currentPage = -1;

	/// <summary>
	/// Only clears the flag; Update applies isOpen to the UI on its next frame.
	/// </summary>
	public override void CloseMenu() {
		isOpen = false;
		CloseJournalNotification();
	}

	/// <summary>
	/// Reports closed when the UI root is assigned but inactive, even while isOpen is already true,
	/// such as on the frame before Update syncs it.
	/// </summary>
	public override bool IsMenuOpen()
	{
		if (hook.journalUI && !hook.journalUI.activeSelf)
			return false;
		return isOpen;
	}

	/// <summary>
	/// When false, Update forces the journal closed and hides the notification on every frame.
	/// </summary>
	public bool allowed = true;
	public bool isOpen { get; set; }

	void Start(){
		hook.oldLines.text = string.Empty;

		// Resizes the finished-page flags to match killPages before LoadStats reads one flag per
		// index.
		stats.finishedJournalPage = new bool[killPages.Length];

		stats.LoadStats();

		UpdateLinesHistoryUI();
		CloseJournalNotification();
		// Treats every hint already revealed in the current chapter as read, so only hints added
		// later get highlighted.
		if (currentChapter < killPages.Length)
			lastReadElementIndex = killPages[currentChapter].hintsVisible-1;


		if (SavingManager.GetInstance()) {
			// After a save loads, read states are rebuilt: chores already started or finished
			// count as seen, so they are not highlighted again.
			SavingManager.GetInstance().OnLoaded += delegate {
				CloseJournalNotification();
				if (currentChapter < killPages.Length)
					lastReadElementIndex = killPages[currentChapter].hintsVisible-1;

				for (int i = 0; i < chores.Length; i++) {
					chores[i].isUnread = chores[i].started ? Chore.ReadState.Read : Chore.ReadState.Unread;
					chores[i].isFinishedRead = chores[i].finished ? Chore.ReadState.Read : Chore.ReadState.Unread;
				}
			};
		}
	}

	/// <summary>
	/// timeToSaveStats starts at zero, so the first Update saves immediately and later saves follow
	/// every statSaveInterval seconds.
	/// </summary>
	float statSaveInterval = 10.0f; //save stats every 10 sec
	void Update(){
		timeToSaveStats -= Time.deltaTime;
		if (timeToSaveStats < 0) {
			timeToSaveStats = statSaveInterval;
			stats.SaveStats();
		}

		// Hides the notification while the video menu is open.
		if (FullMotionVideo.GetInstance().IsMenuOpen())
		{
			CloseJournalNotification();
		}

		// Without these managers, the rest of Update is skipped, including play-time counting.
		if (!MenuStacking.GetInstance())
			return;

		if (!InputManager.GetInstance())
			return;

		//check the seconds counter (used for journal time)
		secondTimer += Time.deltaTime;
		// Subtracting instead of resetting keeps the overshoot, so minute counting does not drift
		// across frames.
		if (secondTimer >= 60.0f) {
			secondTimer -= 60.0f;
			stats.AddMinute();
		}
		
		if (!allowed) {
			isOpen = false;
			hook.journalUI.SetActive(isOpen);
			CloseJournalNotification();
			return;
		}

		// Shows or hides the UI from isOpen on every frame, so setting isOpen is enough to open or
		// close the journal.
		hook.journalUI.SetActive(isOpen);
		CheckTempNotificationVisibility();

		if (isOpen){
			HandleTabsSelectionIndicators();
		}
		
		bool didJournalAction = false;

		//allow opening only if no menu is active
		if (!isOpen && //allow only to open if not open
		    InputManager.GetInstance().GetButtonDown("Journal") &&
		    !MenuStacking.GetInstance().IsMenuOpen() && !MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf)
		{
			// Opening requires that no stacked menu and no fullscreen message is active.
			didJournalAction = true;
			isOpen = true;
		}

		// Escape steps back: from a kill page to the main page, and from the main page it closes
		// the journal. didJournalAction stops the press that opened the journal from also closing
		// it.
		if (!didJournalAction && isOpen && InputManager.GetInstance().GetEscKeyDown())
		{
			if (currentPage >= 0)
			{
				SetCurrentPage(-1);
			}else
			{
				didJournalAction = true;
				isOpen = false;
			}
		}

		// A non-reserved Journal press closes it. Because didJournalAction is set on open, this
		// cannot fire in the same frame as opening.
		if (!didJournalAction && !InputManager.GetInstance().IsReservedButton("Journal") &&
		    InputManager.GetInstance().GetButtonDown("Journal")) {
			didJournalAction = true;
			isOpen = false;
		}
		
		// Only an opening rebuilds the content; a close simply lets the next frame hide the UI.
		if (didJournalAction) {
			if (isOpen) {
				hook.mainPage.SetActive(true);
				hook.killPage.SetActive(false);
				UpdateLinesHistoryUI();

				//check if caller was notification link
				bool didOverride = false; //added this bool, because SetCurrentPage has reset it's last menu call
				// Opening through a kill page notification jumps to the current chapter's page and
				// counts toward the reader achievement.
				if (notificationLinkTarget == NotificationLinkTarget.KillPage){
					SetCurrentPage(currentChapter);
					stats.AddJournalOpenedThroughLinkCount();

					if (currentChapter < killPages.Length) {
						// Highlights hints from the first unread one up to the revealed count,
						// capped by the number of text slots. For example, lastReadElementIndex 1
						// with hintsVisible 4 highlights hints 2 and 3. Each hint's text goes to
						// its highlighter, and the field is blanked.
						for (int i = lastReadElementIndex+1;
						     i < Mathf.Min(killPages[currentChapter].hintsVisible, hook.killHints.Length); i++)
						{
							Text curHint = hook.killHints[i];
							if (curHint)
							{
								
								JournalEntryHighlighter highl = curHint.gameObject.AddComponent<JournalEntryHighlighter>();
								highl.InitLine(curHint.text);
								curHint.text = string.Empty;
							}
						}
						
						Debug.Log("Last read entry: "+(lastReadElementIndex)+
						          " highlighting: "+(lastReadElementIndex+1)+"-"+killPages[currentChapter].hintsVisible);
					}

					didOverride = true;
					Debug.Log("Override by notification");
				}

				// Closed only after notificationLinkTarget has been read, because closing resets
				// it to None.
				CloseJournalNotification();

				// With didOverride set, tab navigation leads right to the kill page close button
				// instead of the speech log.
				SetupTabsNavigation(!didOverride);

				// Everything revealed so far now counts as read for the next notification.
				if (currentChapter < killPages.Length)
					lastReadElementIndex = killPages[currentChapter].hintsVisible-1;

				hook.chapterIndex.AssignVariables(new string[]{(currentChapter + 1).ToString()});
				hook.date.text = LocalizationSys.GetWithKey(currentDate);
				hook.chapterName.text = LocalizationSys.GetWithKey(currentMission);
				hook.behaviorPercent.AssignVariables(new string[]{getCurrentChorePercentage.ToString()});

				// Shows tabs up to and including the current chapter.
				for (int i = 0; i < hook.killPageLinks.Length; i++) {
					hook.killPageLinks[i].gameObject.SetActive(i <= currentChapter);
				}

				for (int i = 0; i < hook.choreTexts.Length; i++) {
					// Started chores are shown. The first opening after a start attaches a
					// highlighter, blanks the text and marks the chore read, so later openings
					// show it plainly.
					hook.choreTexts[i].gameObject.SetActive(chores[i].started);
					if (chores[i].started && chores[i].isUnread == Chore.ReadState.Unread) {
						chores[i].isUnread = Chore.ReadState.Read;
						JournalEntryHighlighter highl = hook.choreTexts[i].gameObject.AddComponent<JournalEntryHighlighter>();
						highl.InitLine(hook.choreTexts[i].text);
						hook.choreTexts[i].text = string.Empty;
					}
				}

				for (int i = 0; i < hook.choreCompleteIcons.Length; i++) {
					// Finished chores show their tick. The first opening after finishing adds a
					// tickmark highlighter and marks it read.
					hook.choreCompleteIcons[i].gameObject.SetActive(chores[i].finished);
					if (chores[i].finished && chores[i].isFinishedRead == Chore.ReadState.Unread) {
						chores[i].isFinishedRead = Chore.ReadState.Read;
						hook.choreCompleteIcons[i].gameObject.AddComponent<ChoreTickmarkHighlighter>();
					}
				}

				// The riddle appears only once the first item unlocks at 100 points. killPages is
				// indexed by currentChapter here without a range check.
				hook.riddleText.text = hasOuija ? LocalizationSys.GetWithKey(killPages[currentChapter].riddle) : string.Empty;

				// Below 300 points, one status text shows together with the percentage. At 300 or
				// more, a different text shows and the percentage is hidden.
				hook.behStatus.text = choreProgress < 300 ? LocalizationSys.GetWithKey("ID0810") : LocalizationSys.GetWithKey("ID0641");
				hook.behPcent.gameObject.SetActive(choreProgress < 300);

				// Focus goes to the current chapter's tab on the main page, or to the close button
				// when a kill page opened.
				if (!didOverride)
				{
					hook.killPageLinks[currentChapter].gameObject.GetComponent<Selectable>().Select();
				}else
				{
					hook.killPageCloseBtn.Select();
				}
			}

			// Only reached on an open action. Opening lands on the main page, unless the
			// notification path's SetCurrentPage opened the kill page.
			if (isOpen && !hook.killPage.activeSelf)
				currentPage = -1;
		}
	}

	/// <summary>
	/// Clears the event system's current selection.
	/// </summary>
	private void internal_FlushSelection(){
		FindObjectOfType<EventSystem>().SetSelectedGameObject(null);
	}

	
	public void RegisterLine(string prefix, string id, string suffix){
		// Trims once the count has reached the limit, so after the add the list holds up to
		// maxLinesRemembered lines.
		if (linesHistory.Count >= maxLinesRemembered) {
			linesHistory.RemoveAt (0);
		}

		linesHistory.Add (new JournalHistoryElement(prefix, id, suffix));
		
		UpdateLinesHistoryUI();
	}

	/// <summary>
	/// Builds the text newest first by reading the list backwards, with a blank line between
	/// entries. For example, lines A, B, C display as C, B, A.
	/// </summary>
	public void UpdateLinesHistoryUI(){
		string[] dStr = new string[linesHistory.Count];
		for (int i = 0; i < linesHistory.Count; ++i) {
			dStr[i] = linesHistory[linesHistory.Count-i-1].ToString();
		}
		
		hook.oldLines.text = string.Join("\n\n", dStr);
	}

	/// <summary>
	/// Stores a localization key rather than text, so ToString resolves it again, in the current
	/// language, each time the history is rebuilt.
	/// </summary>
	public class JournalHistoryElement{
		public string prefix;
		public string id;
		public string suffix;

		public JournalHistoryElement(string pr, string id, string su){
			this.prefix = pr;
			this.id = id;
			this.suffix = su;
		}

		public override string ToString(){
			return prefix+ LocalizationSys.GetWithKey(id)+ suffix;
		}
	}

	#region chores
	/// <summary>
	/// Returns the first chore whose name matches exactly, or null when none does.
	/// </summary>
	public JournalMgr.Chore GetChoreByName(string n){
		for (int i = 0; i < chores.Length; i++) {
			if (chores[i].choreName == n){
				return chores[i];
			}
		}
		
		return null;
	}
	#endregion

	
	
	#region chore & stuff
	/// <summary>
	/// Starts the given chore.
	/// </summary>
	/// <param name="curChore">Current chore.</param>
	public void StartChore(int curChore){
		// Notifies only on the first start; repeat calls just leave started true.
		if (!chores[curChore].started) {
			OpenJournalNotification(NotificationLinkTarget.MainPage);
		}
		chores[curChore].started = true;
	}
	
	/// <summary>
	/// Called from within behavior, when increasing progress.
	/// </summary>
	/// <param name="incr">Amount of increase</param>
	public void IncrementChoreProgress(int incr){
		// The in-band percentage is taken before adding, so the crossing test below compares
		// against the band the progress started in.
		int oldProg = getCurrentChorePercentage;
		choreProgress += incr;

		// Runs on every call while the total is at or above 300.
		if (choreProgress >= 300 && AchievementsMgr.GetInstance()) {
			AchievementsMgr.GetInstance().AdvanceAchievement("Mommy's little helper", 1);
		}

		// Detects crossing a 100-point boundary. For example, 180 gives oldProg 80, and adding 30
		// makes 110 while the total becomes 210, so the message shows and the music box is
		// targeted. At 300 or more, oldProg is 100, so this no longer fires.
		if (oldProg+incr >= 100 && oldProg < 100) {
			if (MessageMgr.GetInstance()) {
				MessageMgr.GetInstance().AddMessage(new MessageMgr.Message(LocalizationSys.GetWithKey("ID2338"), 
				                                                           MessageMgr.MessageType.System));
			}

			Transform choreTarget = null;

			// The new total picks the item: 300 or more the tricycle, 200 or more the music box,
			// 100 or more the ouija. FindObjectsOfTypeAll also returns inactive objects.
			if (choreProgress >= 300){
				//tricycle
				Tricycle_Item[] AllTricycles = Resources.FindObjectsOfTypeAll<Tricycle_Item>();
				if (AllTricycles.Length > 0){
					choreTarget = AllTricycles[0].transform;
				}
			}else if (choreProgress >= 200){
				//musicbox
				Musicbox_Item[] AllMusicBoxes = Resources.FindObjectsOfTypeAll<Musicbox_Item>();
				if (AllMusicBoxes.Length > 0){
					choreTarget = AllMusicBoxes[0].transform;
				}
			}else if (choreProgress >= 100){
				//ouija
				Ouija_Item[] AllOuijas = Resources.FindObjectsOfTypeAll<Ouija_Item>();
				if (AllOuijas.Length > 0){
					choreTarget = AllOuijas[0].transform;
				}
			}

			if (choreTarget){
				Debug.Log("Unlocking chore item retarget object: "+choreTarget);
				// Points the camera at the item for five seconds, blinking its sprite every 0.2
				// seconds until ResetTarget cancels the blink.
				TargetChoreItem(choreTarget);
				float timeToTarget = 5.0f;
				float blinkInterval = 0.2f;
				Invoke("ResetTarget",timeToTarget);
				
				InvokeRepeating("ChoreTargetBlink",blinkInterval, blinkInterval);
			}
		}
	}

	/// <summary>
	/// Records the floor in use before switching, so ResetTarget can return to it. The player
	/// sprite stays hidden while the camera is away.
	/// </summary>
	private void TargetChoreItem(Transform target){
		_oldTargetFloor = StaticRoomBinding.GetInstance().CurrentFloor;
		StaticRoomBinding.GetInstance().activateByObject = target;
		CameraFollowing.GetInstance().TargetAccessor = target;
		StaticRoomBinding.GetInstance().ChangeFloor("Floor3");
		_choreTargetObj = target;
		
		Movement.GetInstance().GetComponentInChildren<SpriteRenderer>().enabled = false;
	}
	
	private void ResetTarget(){
		// Restores the camera, room binding and floor only when a previous floor was recorded.
		if (_oldTargetFloor != null && _oldTargetFloor.Length > 0){
			StaticRoomBinding.GetInstance().activateByObject = Movement.GetInstance().transform;
			CameraFollowing.GetInstance().TargetAccessor = Movement.GetInstance().transform;
			StaticRoomBinding.GetInstance().ChangeFloor(_oldTargetFloor);
		}
		
		// Forces the item's sprite back on, since the blink may have left it hidden.
		if (_choreTargetObj){
			SpriteRenderer rend = _choreTargetObj.GetComponent<SpriteRenderer>();
			
			if (rend){
				rend.enabled = true;
			}
		}
		
		Movement.GetInstance().GetComponentInChildren<SpriteRenderer>().enabled = true;
		
		CancelInvoke("ChoreTargetBlink");
	}
	
	private void ChoreTargetBlink(){
		if (_choreTargetObj){
			SpriteRenderer rend = _choreTargetObj.GetComponent<SpriteRenderer>();
			
			if (rend){
				rend.enabled = !rend.enabled;
			}
		}
	}

	/// <summary>
	/// Gets the current chore percentage.
	/// </summary>
	/// <value>The get current chore percentage.</value>
	public int getCurrentChorePercentage{
		// Progress within the current 100-point band, or 100 once the total reaches 300. For
		// example, 250 gives 50 and 300 gives 100. Negative totals pass through unchanged.
		get{
			int res = choreProgress;

			if (res >= 300)
				return 100;

			while (res >= 100){
				res -= 100;
			}

			return res;
		}
	}

	/// <value>The chore unlock count.</value>
	public int choreUnlockCount{
		get{
			// choreProgress/100 is already integer division, so 250 yields 2.
			return Mathf.FloorToInt(choreProgress/100);
		}
	}

	/// <summary>
	/// True if ouija is unlocked
	/// </summary>
	/// <value><c>true</c> if has ouija; otherwise, <c>false</c>.</value>
	public bool hasOuija{
		get{
			return choreUnlockCount >= 1;
		}
	}
	
	/// <summary>
	/// True if musicBox is unlocked
	/// </summary>
	/// <value><c>true</c> if has music box; otherwise, <c>false</c>.</value>
	public bool hasMusicBox{
		get{
			return choreUnlockCount >= 2;
		}
	}

	/// <summary>
	/// True if tricycle is unlocked
	/// </summary>
	/// <value><c>true</c> if has tricycle; otherwise, <c>false</c>.</value>
	public bool hasTricycle{
		get{
			return choreUnlockCount >= 3;
		}
	}

	static JournalMgr instance;
	float secondTimer = 0;
	float timeToSaveStats = 0;

	/// <summary>
	/// Shared sprite painted onto every tab. HandleTabsSelectionIndicators does nothing without
	/// this and targetingImage.
	/// </summary>
	public Sprite genBlankSlateTabGraphic;	
	public Image targetingImage;	
	
	private void Awake(){
		instance = this;
	}

	private EventSystem _evSys;
	/// <summary>
	/// Caches the first EventSystem found, and searches again only while the cache is empty or
	/// destroyed.
	/// </summary>
	private EventSystem GetEvSys{
		get{
			if (!_evSys){
				_evSys = FindObjectOfType<EventSystem>();
			}
			
			return _evSys;
		}
	}

	private void HandleTabsSelectionIndicators(){
		
		if (!genBlankSlateTabGraphic)
			return;
		
		if (!targetingImage)
			return;
		
		if (!GetEvSys)
			return;

		Color notSelectedCol = new Color(0.6392157f, 0.40784314f, 0.23529412f); //rgb 163,104,60
		Color selectedCol = new Color(0.79607844f, 0.8392157f, 0.53333336f); //rgb 203,214,136
		
		// Hidden first and shown again only if a tab holds focus, so the marker disappears when
		// focus leaves the tabs.
		targetingImage.gameObject.SetActive(false);
		GameObject currentSelection = GetEvSys.currentSelectedGameObject;
		
		for (int i = 0; i < hook.killPageLinks.Length; i++) {
			Button curBtn = hook.killPageLinks[i];
			
			// Turns off the button's own transition so only the colours set here apply; the open
			// page's tab gets the selected colour.
			curBtn.transition = Selectable.Transition.None;
			
			// A direct cast, so every tab button's target graphic must be an Image.
			Image img = (Image) curBtn.targetGraphic;
			img.sprite = genBlankSlateTabGraphic;
			img.color = (currentPage == i) ? selectedCol : notSelectedCol;
			
			// The marker follows the focused tab by copying its anchored position.
			if (currentSelection == hook.killPageLinks[i].gameObject){
				targetingImage.gameObject.SetActive(true);
				RectTransform targetRT = targetingImage.rectTransform;
				RectTransform btnRT = (RectTransform) curBtn.transform;
				
				targetRT.anchoredPosition = btnRT.anchoredPosition;
				
			}
		}
	}

	private void SetupTabsNavigation(bool isMain = true){
		// Links the visible tabs in a vertical loop. The last visible tab is the smaller of
		// currentChapter and the last link index. For example, with currentChapter 2, up from tab
		// 0 goes to tab 2 and down from tab 2 goes to tab 0.
		for (int i = 0, maxTabs = Mathf.Min(currentChapter, hook.killPageLinks.Length-1);
		     i <= maxTabs; i++) {
			Navigation nav = new Navigation();
			nav.mode = Navigation.Mode.Explicit;

			// Right leads to the speech log on the main page, or to the close button on a kill
			// page.
			nav.selectOnRight = (isMain) ? hook.speechLogObject : hook.killPageCloseBtn;
			nav.selectOnUp = hook.killPageLinks[ (i > 0)? i-1 : maxTabs ];
			nav.selectOnDown = hook.killPageLinks[ (i < maxTabs )? i+1 : 0 ];

			hook.killPageLinks[i].navigation = nav;
		}
	}

	/// <summary>
	/// Sets the current page (pages between main page and chapters)
	/// </summary>
	/// <param name="cp">progress stage (-1 = main menu, 0+ kill pages)</param>
	public void SetCurrentPage(int cp){
		// A negative cp shows the main page. Zero or more shows that kill page, and the value is
		// used as a killPages index without a range check.
		currentPage = cp;

		hook.mainPage.SetActive(currentPage < 0);
		hook.killPage.SetActive(currentPage >= 0);

		SetupTabsNavigation(currentPage < 0);

		if (currentPage >= 0) {
			// Fills each hint slot only when the page has that hint and it is revealed, otherwise
			// blanks it, and resets any highlighter left from an earlier opening.
			for (int i = 0; i < hook.killHints.Length; i++) {
				hook.killHints[i].text = (i < killPages[currentPage].hints.Length && 
				                          i < killPages[currentPage].hintsVisible) ? LocalizationSys.GetWithKey(killPages[currentPage].hints[i]) : string.Empty;
				JournalEntryHighlighter highl = hook.killHints[i].GetComponent<JournalEntryHighlighter>();
				if (highl) {
					highl.Reset();
				}
				
			}

			// A page counts as read once all its hints are revealed at the time it is viewed.
			if (killPages[currentPage].hints.Length <= killPages[currentPage].hintsVisible) {
				stats.SetPageAsRead(currentPage);
			}

			if (hook.killPageCloseBtn) {
				hook.killPageCloseBtn.Select();
			}

		} else {
			// Returning to the main page focuses the first tab.
			FindObjectOfType<EventSystem>().SetSelectedGameObject(hook.killPageLinks[0].gameObject);
		}
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static JournalMgr GetInstance(){
		return instance;
	}
	
	/// <summary>
	/// Clears the singleton only if it still points here, so an instance stored by a newer Awake is
	/// kept. The final stats save happens here as well.
	/// </summary>
	protected virtual void OnDestroy(){
		if (instance == this)
			instance = null;
		
		stats.SaveStats();
	}
	#endregion

	#region chapter_handling
	/// <summary>
	/// There is no bounds check on chapter, and hintsVisible may exceed the hint count, which
	/// SetCurrentPage handles through its length test.
	/// </summary>
	public void AdvanceJournal(int chapter, int amount = 1){
		killPages[chapter].hintsVisible += amount;
		OpenJournalNotification(NotificationLinkTarget.KillPage);
	}

	/// <summary>
	/// Only raises the count, never lowers it, and notifies only when the count actually grows.
	/// </summary>
	public void SetJournal(int chapter, int amount){
		if (amount > killPages[chapter].hintsVisible)
		{
			killPages[chapter].hintsVisible = amount;
			OpenJournalNotification(NotificationLinkTarget.KillPage);
		}
	}
	#endregion

	/// <summary>
	/// The sound plays only when the icon was hidden, so repeated notifications do not replay it.
	/// The latest call sets the link target.
	/// </summary>
	private void OpenJournalNotification(NotificationLinkTarget page){
		if (!hook.notificationIcon.gameObject.activeSelf &&
		    AudioMgr.GetInstance()){
			AudioMgr.GetInstance().PlaySound("notification");
		}
		hook.notificationIcon.gameObject.SetActive(true);
		notificationLinkTarget = page;
		notificationIsVisible = true;
	}

	private void CloseJournalNotification(){
		hook.notificationIcon.gameObject.SetActive(false);
		notificationLinkTarget = NotificationLinkTarget.None;
		notificationIsVisible = false;
	}

	/// <summary>
	/// Hides the icon while messages are visible and shows it again afterwards, as long as the
	/// notification is still pending.
	/// </summary>
	private void CheckTempNotificationVisibility(){
		if (notificationIsVisible){
			hook.notificationIcon.gameObject.SetActive(!MessagePanelMgr.GetInstance().MessagesVisible());
		}
	}
}
