/*
 * Keeps per-player usage records in a text file under Application.persistentDataPath. A line
 * holding only a name records that something was used once, and a "name=number" line holds a
 * count. Every public query and update reads the whole file, and each change rewrites it
 * immediately, after which AutoCheckerTick re-evaluates every registered requirement set. Batched
 * updates work differently: InitBatchSave clears two in-memory batches, the Batch* methods fill
 * them, and FinalizeBatchSave starts a coroutine that merges both into the file in a single write
 * spread across several frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AchievementLocalStorageSys : MonoBehaviour
{
	//SINGLETON (INSTANCE):
	private static AchievementLocalStorageSys    instance;
	/// <summary>
	/// One auto-checked achievement. A bare-name requirement is met by any line with that key, and
	/// a count requirement needs the stored number to reach the given minimum.
	/// </summary>
	public class AchievementRequirementContainer
	{
		//Fields
		public string achievementName;
		public List<string> requiredItems = new List<string>();
		/// <summary>
		/// SortedList.Add throws ArgumentException when the same item is added twice, so each item
		/// can carry only one required count.
		/// </summary>
		public SortedList<string, int> requiredItemCounts = new SortedList<string, int>();

		public void AddRequiredItem(string itm) {
			requiredItems.Add(itm);
		}

		public void AddRequiredCount(string itm, int count) {
			requiredItemCounts.Add(itm, count);
		}
	}

	/// <summary>
	/// Pending batch entries. They live only until the coroutine finishes, because FBatchSave ends
	/// by calling InitBatchSave.
	/// </summary>
	private SortedList<string, int> hs_countUses = new SortedList<string, int>();
	private List<string> hs_uniqueItemUses = new List<string>();

	private List<AchievementRequirementContainer> autoChecker = 
		new List<AchievementRequirementContainer>();

	//When created
	private void Awake()
	{

		instance = this;
	}

	//Access the singleton instance
	public static AchievementLocalStorageSys GetInstance()
	{

		//Ensure present
		if(!instance)
		{

			//Find it
			instance = FindObjectOfType<AchievementLocalStorageSys>();
		}

		//Return it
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
	
	string AchievementLocalFilename {
		get { return Application.persistentDataPath + "/achievements.txt"; }
	}

	public void InitBatchSave() {
		hs_countUses.Clear();
		hs_uniqueItemUses.Clear();
	}

	/// <summary>
	/// A second call with the same item in one batch throws, because SortedList keys must be
	/// unique. The stored count replaces the file's value rather than adding to it.
	/// </summary>
	public void BatchCountUse(string item, int count) {
		hs_countUses.Add(item, count);
	}

	public void BatchUniqueItemUse(string item) {
		hs_uniqueItemUses.Add(item);
	}

	/// <summary>
	/// Works on a copy of the lines read at the start and writes that copy back whole, so the file
	/// ends up holding exactly that copy plus the batch.
	/// </summary>
	IEnumerator FBatchSave() {
		//Read lines of file
		var lines = new List<string>();
		if(File.Exists(AchievementLocalFilename)) {
			var ln = File.ReadAllLines(AchievementLocalFilename);
			lines = new List<string>(ln);
		}

		// The short waits split the work across frames; each yield resumes no earlier than the
		// next frame.
		yield return new WaitForSeconds(0.005f);

		//Append all new unique items first
		for(int i = 0; i < hs_uniqueItemUses.Count; i++) {
			// A unique item is appended as a bare name only when no existing line, bare or
			// counted, already uses it as its key.
			var allow = true;
			for(int o = 0; o < lines.Count; o++) {
				var cmp = lines[o].Trim().Split(new char[]{'='});
				if(cmp.Length > 0) 
					if(cmp[0] == hs_uniqueItemUses[i]) {
						allow = false;
						break;
					}
			}

			if(allow) lines.Add(hs_uniqueItemUses[i]);

			yield return new WaitForSeconds(0.001f);
		}

		yield return new WaitForSeconds(0.005f);

		//Second, increment count uses (or add new)
		for(int i = 0; i < hs_countUses.Count; i++) {
			//Will have to find out if we need to increment count or create new one
			bool noNeedToAppend = false;
			for(int o = 0; o < lines.Count; o++) {
				var cmp = lines[o].Trim().Split(new char[]{'='});
				// Only "key=value" lines qualify here. A bare unique line with the same key is
				// left alone, and a new counted line is appended after it.
				if(cmp.Length > 1) 
					if(cmp[0] == hs_countUses.Keys[i]) {
						//This is the one we need to replace
						lines[o] = hs_countUses.Keys[i] + "=" + hs_countUses.Values[i];
						noNeedToAppend = true;
						break;
					}
			}

			if(!noNeedToAppend) {
				lines.Add(hs_countUses.Keys[i] + "=" + hs_countUses.Values[i]);
			}

			yield return new WaitForSeconds(0.001f);
		}

		yield return new WaitForSeconds(0.005f);

		// WriteAllLines creates the file if it was missing.
		File.WriteAllLines(AchievementLocalFilename, lines.ToArray());

		yield return new WaitForSeconds(0.001f);

		AutoCheckerTick();

		yield return new WaitForSeconds(0.001f);

		// Empties both batches so the next round starts clean without a separate InitBatchSave
		// call.
		InitBatchSave();
	}

	public void FinalizeBatchSave() {
		StartCoroutine(FBatchSave());
	}

	/// <summary>
	/// AppendAllText creates the file when it is absent. An item already present in either form is
	/// not written again, but the checkers still run.
	/// </summary>
	public void AddUniqueItemUse(string item) {
		if(!CheckUniqueItemUse(item)) {
			File.AppendAllText(AchievementLocalFilename, item + System.Environment.NewLine);
		} 
		AutoCheckerTick();
	}

	/// <summary>
	/// A "name=value" line also counts as a use here, since only the part before the first '=' is
	/// compared. A missing file gives false.
	/// </summary>
	public bool CheckUniqueItemUse(string item) {
		if(!File.Exists(AchievementLocalFilename)) {
			return false;
		}
		var lines = File.ReadAllLines(AchievementLocalFilename);
		for(int i = 0; i < lines.Length; i++) {
			var cmp = lines[i].Trim().Split(new char[]{'='});
			if(cmp.Length > 0) 
				if(cmp[0] == item) return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the key of every line whose key contains search as a substring, counted entries
	/// included; an empty search matches every line.
	/// </summary>
	public string[] GetUniquesArrayWithSearch(string search) {
		if(!File.Exists(AchievementLocalFilename)) {
			return new string[0];
		}
		
		var lines = File.ReadAllLines(AchievementLocalFilename);
		var lst = new List<string>();
		for(int i = 0; i < lines.Length; i++) {
			var cmp = lines[i].Trim().Split(new char[]{'='});
			if(cmp.Length > 0) 
				if(cmp[0].IndexOf(search) >= 0) lst.Add(cmp[0]);
		}
		
		return lst.ToArray();
	}

	/// <summary>
	/// The cast truncates toward zero, so 2.9 stores 2 and -1.5 stores -1.
	/// </summary>
	public void SetCountUse(string item, float val) {
		SetCountUse(item, (int)val);
	}

	public void SetCountUse(string item, bool val) {
		SetCountUse(item, val ? 1 : 0);
	}

	/// <summary>
	/// Every matching counted line is rewritten, not just the first. If none exists, the new line
	/// is appended at the end.
	/// </summary>
	public void SetCountUse(string item, int val) {
		//This item was never used before?
		if(!File.Exists(AchievementLocalFilename)) {
			File.WriteAllText(AchievementLocalFilename, item + "=" + val + System.Environment.NewLine);
			AutoCheckerTick();
			return;
		}
		
		var isExist = false;
		var lines = File.ReadAllLines(AchievementLocalFilename);
		for(int i = 0; i < lines.Length; i++) {
			var cmp = lines[i].Trim().Split(new char[]{'='});
			if(cmp.Length > 1) 
				if(cmp[0] == item) {
					lines[i] = item + "=" + val;
					#pragma warning disable 0219
					isExist = true;
					#pragma warning restore 0219
				}
		}

		if(!isExist) {
			System.Array.Resize<string>(ref lines, lines.Length + 1);
			lines[lines.Length - 1] = item + "=" + val;
		}

		File.WriteAllLines(AchievementLocalFilename, lines);

		AutoCheckerTick();
	}

	/// <summary>
	/// A stored "kills=4" becomes "kills=5". A value that fails to parse leaves cnt at 0 and is
	/// written back as 1.
	/// </summary>
	public void AddCountUse(string item) {
		//This item was never used before?
		if(!File.Exists(AchievementLocalFilename)) {
			File.WriteAllText(AchievementLocalFilename, item + "=1" + System.Environment.NewLine);
			AutoCheckerTick();
			return;
		}
		
		var isExist = false;
		var lines = File.ReadAllLines(AchievementLocalFilename);
		for(int i = 0; i < lines.Length; i++) {
			var cmp = lines[i].Trim().Split(new char[]{'='});
			if(cmp.Length > 1) 
				if(cmp[0] == item) {
					var cnt = 0;
					int.TryParse(cmp[1], out cnt);
					lines[i] = item + "=" + (cnt + 1);
					#pragma warning disable 0219
					isExist = true;
					#pragma warning restore 0219
				}
		}

		if(!isExist) {
			System.Array.Resize<string>(ref lines, lines.Length + 1);
			lines[lines.Length - 1] = item + "=1";
		}

		File.WriteAllLines(AchievementLocalFilename, lines);

		AutoCheckerTick();
	}

	/// <summary>
	/// Returns the value of the first matching counted line; absent, bare-only or unparsable
	/// entries give 0.
	/// </summary>
	public int GetCountUses(string item) {
		if(!File.Exists(AchievementLocalFilename)) {
			return 0;
		}
		var lines = File.ReadAllLines(AchievementLocalFilename);
		for(int i = 0; i < lines.Length; i++) {
			var cmp = lines[i].Trim().Split(new char[]{'='});
			if(cmp.Length > 1) 
				if(cmp[0] == item) {
					int count = 0;
					int.TryParse(cmp[1], out count);
					return count;
				}
		}

		return 0;
	}

	/// <summary>
	/// No checker tick runs afterwards.
	/// </summary>
	public void WipeTheFile() {
		File.Delete(AchievementLocalFilename);
	}

	public bool GetIsAchievementDone(string achievement) {
		Debug.LogWarning("unimplemented: GetIsAchievementDone");
		return false;
	}

	public void SetAchievementDone(string achievement) {
		Debug.LogWarning("unimplemented: SetAchievementDone");
	}

	public void SetAchievementProgress(string achievement, float prog) {
		Debug.LogWarning("unimplemented: SetAchievementProgress");
	}

	/// <summary>
	/// Returns the container so the caller can add requirements after registering it; the checker
	/// list is held in memory only.
	/// </summary>
	public AchievementRequirementContainer AddAutoChecker(string achievement) {
		var v = new AchievementRequirementContainer();
		v.achievementName = achievement;
		autoChecker.Add(v);
		return v;
	}

	public void ClearAutoCheckers() {
		autoChecker.Clear();
	}

	/// <summary>
	/// Each tick re-reads the file once per requirement, because CheckUniqueItemUse and
	/// GetCountUses each load it.
	/// </summary>
	public void AutoCheckerTick() {
		for(int i = 0; i < autoChecker.Count; i++) {
			if(GetIsAchievementDone(autoChecker[i].achievementName)) continue;

			//Count the progress
			int progressThis = 0;
			int maximumPossible = 0;

			//Done until a requirement is missing
			bool done = true;

			// Example: two bare requirements with one present, plus kills required at 5 with 3
			// stored, give progress 1+3=4 out of 2+5=7, reported as 4/7. With no requirements at
			// all the division is 0/0 and yields NaN.
			for(int o = 0; o < autoChecker[i].requiredItems.Count; o++) {
				if(CheckUniqueItemUse(autoChecker[i].requiredItems[o])) {
					progressThis ++;
				} else {
					done = false;
				}
				maximumPossible++;
			}

			for(int o = 0; o < autoChecker[i].requiredItemCounts.Count; o++) {
				var key = autoChecker[i].requiredItemCounts.Keys[o];
				var val = autoChecker[i].requiredItemCounts.Values[o];

				var uses = GetCountUses(key);

				if(uses < val) done = false;

				// Uses beyond the required count are added in full, so the ratio can exceed 1.
				progressThis += uses;
				maximumPossible += val;
			}

			//Set the progress
			SetAchievementProgress(autoChecker[i].achievementName, (float)progressThis / (float)maximumPossible);

			//Done?
			if(!done) continue;

			//Set as done
			SetAchievementDone(autoChecker[i].achievementName);
		}
	}
}
