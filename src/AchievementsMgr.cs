/*
 * Holds the game's achievement list in memory and tracks each entry's progress toward a threshold,
 * persisting only the completed flag in PlayerPrefs under a key built from the display name. Start
 * registers the fixed set, each needing a value of 1, so one AdvanceAchievement call with the
 * default amount completes an entry. On completion the manager shows the name through achTxt. When
 * SteamManager reports it is initialized, it also sets and stores the matching Steam achievement
 * by its API name. ClearAchievements resets local state and Steam together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementsMgr : MonoBehaviour
{ 
	//Array of achievements
	public List<Achievement> achList = new List<Achievement>();

	//Text
	public Text achTxt;

	//SINGLETON (INSTANCE):
	private static AchievementsMgr    instance;

	/// <summary>
	/// Progress lives only in memory and starts at 0 every run; isDone is what survives between
	/// sessions.
	/// </summary>
	public class Achievement
	{
		public Achievement(int reqv, string apin, string n) {
			achName = n;
			apiName = apin;
			doneValue = reqv;
		}

		public string achName { get; set; }
		public string apiName { get; set; }
		public int doneValue { get; set; }

		int _progress = 0;
		public int progress {
			get {
				return _progress;
			}
			set {
				_progress = value;

				// Reaching doneValue sets isDone, which writes PlayerPrefs; lowering progress
				// later never clears it.
				if(_progress >= doneValue) if(!isDone) isDone = true;
			}
		}

		bool _cachedVal;
		bool hasCache = false;
		/// <summary>
		/// The first read loads the PlayerPrefs flag and caches it, so later changes made to that
		/// key elsewhere are not seen. The key uses achName, so renaming an achievement's display
		/// name loses its saved completion.
		/// </summary>
		public bool isDone {
			get {
				//Val is cached
				if(hasCache) {
					return _cachedVal;
				}
				//Read fresh value, cache it
				_cachedVal = (PlayerPrefs.GetInt("achievement_" + achName, 0) > 0);
				hasCache = true;
				return _cachedVal;
			}
			set {
				PlayerPrefs.SetInt("achievement_" + achName, (value) ? 1 : 0);
				hasCache = true;
				_cachedVal = value;
			}
		}

		public override string ToString() {
			// For example, "Hoarder [0/1]" before completion and "Hoarder [Done]" after.
			return achName + " [" + ((isDone) ? "Done" : (_progress + "/" + doneValue)) + "]";
		}
	}
	
	//When created
	private void Awake()
	{
		//Setup
		instance = this;
	}

	//Access the singleton instance
	public static AchievementsMgr GetInstance()
	{
		return instance;
	}

	//If deleted
	protected virtual void OnDestroy()
	{

		//Clear singleton
		if(instance == this)
		{

			//Set null
			instance = null;
		}
	}

	public void AddAchievement(int req, string apin, string n) {
		achList.Add(new Achievement(req, apin, n));
	}

	/// <summary>
	/// Returns the first entry with this display name, or null with a warning; the
	/// AdvanceAchievement overload then ignores the null.
	/// </summary>
	public Achievement GetByName(string n) {
		//CHeck normal achievements
		for(int i = 0; i < achList.Count; i++) {
			if(achList[i].achName == n) return achList[i];
		}

		Debug.LogWarning("Couldn't find achievement with name: " + n);
		return null;
	}

	public void ClearAchievements() {
		// Without an initialized Steam connection nothing is reset, including the local progress
		// and PlayerPrefs flags.
		if(SteamManager.Initialized)
			for(int i = 0; i < achList.Count; i++) {
				achList[i].progress = 0;
				achList[i].isDone = false;
				Steamworks.SteamUserStats.ClearAchievement(achList[i].apiName);
			}
	}

	public void AdvanceAchievement(string n, int amount = 1) {
		//CHeck normal achievements
		AdvanceAchievement(GetByName(n), amount);
	}
	/// <summary>
	/// Non-positive amounts, null and already completed achievements are ignored, so the dialog and
	/// the Steam call happen only once per completion.
	/// </summary>
	public void AdvanceAchievement(Achievement ach, int amount = 1) {
		if(amount < 1) return;
		if(ach == null) return;
		//Already done
		if(ach.isDone) return;

		ach.progress += amount;
		// isDone is checked again because the progress setter may have just set it.
		if(ach.isDone) ShowAchDlg(ach);

		if(ach.isDone && SteamManager.Initialized) {
			Steamworks.SteamUserStats.SetAchievement(ach.apiName);
			Steamworks.SteamUserStats.StoreStats();
		} 
	}

	public void ShowAchDlg(Achievement ach) {
		// Calls Arm(5f) on the TimedDisable component of the text's parent before setting the
		// text, so that component must exist on the parent.
		achTxt.transform.parent.GetComponent<TimedDisable>().Arm(5f);
		achTxt.text = ach.achName;
	}

	//When the script starts
	void Start () {
		//FIRST INIT:
		AddAchievement(1, "ACH_KILL_1", 	"First blood");
		// Entries are appended after any set in the inspector. GetByName returns the first match,
		// so a repeated display name would leave later entries unreachable by name.
		AddAchievement(1, "ACH_TUTORIALS", 	"Devils Trainee");
		AddAchievement(1, "ACH_CHORES", 	"Mommy's little helper");
		AddAchievement(1, "ACH_KILL_2", 	"Double murder");
		AddAchievement(1, "ACH_KILL_3", 	"Getting the hang of it");
		AddAchievement(1, "ACH_KILL_4", 	"Serial killer");
		AddAchievement(1, "ACH_KILL_5", 	"High five");
		AddAchievement(1, "ACH_KILL_6", 	"My lucky number");
		AddAchievement(1, "ACH_KILL_7", 	"Deadly sins");
		AddAchievement(1, "ACH_KILL_8", 	"Killed eight people and loving it");
		AddAchievement(1, "ACH_KILL_9", 	"Nine gates of hell");
		AddAchievement(1, "ACH_KILL_10", 	"Nine of them did not matter");
		AddAchievement(1, "ACH_KILL_11", 	"Seven to eleven");
		AddAchievement(1, "ACH_KILL_12", 	"No for homeschooling");
		AddAchievement(1, "ACH_KILL_13", 	"Unlucky one");
		AddAchievement(1, "ACH_KILL_14", 	"Finally no more driving");
		AddAchievement(1, "ACH_KILL_15", 	"Almost there");
		AddAchievement(1, "ACH_KILL_16", 	"Lobotomizer");
		AddAchievement(1, "ACH_KILL_17", 	"You all saw him. He had a gun.");
		AddAchievement(1, "ACH_KILL_18", 	"Catholic vengeance");
		AddAchievement(1, "ACH_KILL_19", 	"Two out of three fathers");
		AddAchievement(1, "ACH_KILL_20", 	"Son of the Devil");
		AddAchievement(1, "ACH_LEVEL_MC", 	"Mindtwister");
		AddAchievement(1, "ACH_LEVEL_TELE", "Jedi");
		AddAchievement(1, "ACH_LEVEL_ME", 	"Memento");
		AddAchievement(1, "ACH_LEVEL_COMB", "Firemaster");
		AddAchievement(1, "ACH_FIRESTARTER","Firestarter");
		AddAchievement(1, "ACH_FIRECRACKER","Firecracker");
		AddAchievement(1, "ACH_MEMERROR","Mem-error");
		AddAchievement(1, "ACH_ALZHEIMER","Dr. Alzheimer");
		AddAchievement(1, "ACH_MC_5","Inside your head");
		AddAchievement(1, "ACH_MC_10","Ultimate devil mindtrick");
		AddAchievement(1, "ACH_3_SUICIDES","Dr. Kevorkian");
		AddAchievement(1, "ACH_EXPLORER","Explorer");
		AddAchievement(1, "ACH_READER","We got ourselves a reader");
		AddAchievement(1, "ACH_20_ITEMS","Hoarder");
		AddAchievement(1, "ACH_SHOOT_5","Screw hiding.");
		AddAchievement(1, "ACH_SHOOT_1","Oops!");
		AddAchievement(1, "ACH_20_PICTURES","Paparazzi");
		AddAchievement(1, "ACH_MARATHON","Marathon");
		AddAchievement(1, "ACH_TOURDEMANOR","Tour de Dante manor");
		AddAchievement(1, "ACH_TALK_10","There is no answer");
		AddAchievement(1, "ACH_5_CROSSES","Are You There God? It's Me, Lucius");
		AddAchievement(1, "ACH_5_TV","TV Addict");
		AddAchievement(1, "ACH_MUSICBOX","Music is all around us.");
		AddAchievement(1, "ACH_5_SPOTTED","They see me rollin.");
		AddAchievement(1, "ACH_COMBINE_6","These things belong together");

		AddAchievement(1, "ACH_SAFE","Sherlock");
		AddAchievement(1, "ACH_BURN_5", "Pyromaniac");

		AddAchievement(1, "ACH_PLAY_20", "I like this game");
		AddAchievement(1, "ACH_PLAY_40", "I'm addicted");

		AddAchievement(1, "ACH_JAIL", "Frank Morris");


	
	}
}
