/*
 * Captures a JournalMgr's state: current mission, date and chapter, the spoken line history, hint
 * visibility per kill page, per-chore progress and flags, and overall chore progress.
 * Variable-length data is flattened into parallel arrays, and the data class writes each array's
 * length before its indexed entries so the reading constructor can size the arrays first. Load
 * replaces the line history, refreshes its UI, then copies hints and chores back by index, so
 * index i must refer to the same page or chore at load time as at save time.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class SaveData_Journal : System.Runtime.Serialization.ISerializable {
	public string cmission;
	public string cdate;
	public int cchapter;
	public int[] hintsVis;
	/// <summary>
	/// The three speechHistory arrays are parallel: entry i of prefix, id and suffix together form
	/// one history element, and all three share one length.
	/// </summary>
	public string[] speechHistory_prefix;
	public string[] speechHistory_id;
	public string[] speechHistory_suffix;
	/// <summary>
	/// chore_progs, chore_started and chore_ended are parallel in the same way, one slot per chore.
	/// </summary>
	public int[] chore_progs;
	public bool[] chore_started;
	public bool[] chore_ended;
	public int choreProgress;
	
	// THIS CONSTRUCTOR MUST EXIST
	public SaveData_Journal(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		cmission = (string)info.GetValue( "cmission",    typeof(string) );
		cdate = (string)info.GetValue( "cdate",    typeof(string) );
		cchapter = (int)info.GetValue( "cchapter", typeof(int) );
		// Only one length is stored for the speech history; the id, prefix and suffix arrays are
		// all sized from it.
		int count = (int)info.GetValue( "speechHistory_len",    typeof(int) );
		speechHistory_id = new string[count];
		speechHistory_prefix = new string[count];
		speechHistory_suffix = new string[count];
		for(int i=0; i < count; i++) {
			speechHistory_prefix[i] = (string)info.GetValue( "speechHistory_pre_" + i,    typeof(string) );
			speechHistory_id[i] = (string)info.GetValue( "speechHistory_id_" + i,    typeof(string) );
			speechHistory_suffix[i] = (string)info.GetValue( "speechHistory_suf_" + i,    typeof(string) );
		}
		int hintCount = (int)info.GetValue( "hints_len",    typeof(int) );
		hintsVis = new int[hintCount];
		for(int i=0; i < hintCount; i++) {
			hintsVis[i] = (int)info.GetValue( "hints_" + i,    typeof(int) );
		}
		int choreCount = (int)info.GetValue( "chore_len",    typeof(int) );
		chore_progs = new int[choreCount];
		chore_started = new bool[choreCount];
		chore_ended = new bool[choreCount];
		for(int i=0; i < choreCount; i++) {
			chore_progs[i] = (int)info.GetValue( "chore_progs_" + i,    typeof(int) );
			chore_started[i] = (bool)info.GetValue( "chore_started_" + i,    typeof(bool) );
			chore_ended[i] = (bool)info.GetValue( "chore_ended_" + i,    typeof(bool) );
		}
		choreProgress = (int)info.GetValue( "choreProgress",    typeof(int) );
	}
	
	public SaveData_Journal() {
	}

	// THIS INTERFACE METHOD MUST TAKE PLACE
	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		info.AddValue( "cmission",    cmission,  typeof(string) );
		info.AddValue( "cdate",    cdate,  typeof(string) );
		info.AddValue( "cchapter",    cchapter,  typeof(int) );

		// The id array's length stands for all three speech arrays, so the prefix and suffix
		// arrays must be at least as long or indexing throws.
		info.AddValue( "speechHistory_len",    speechHistory_id.Length,  typeof(int) );
		for(int i=0; i < speechHistory_id.Length; i++) {
			info.AddValue( "speechHistory_pre_" + i,    speechHistory_prefix[i],  typeof(string) );
			info.AddValue( "speechHistory_id_" + i,    speechHistory_id[i],  typeof(string) );
			info.AddValue( "speechHistory_suf_" + i,    speechHistory_suffix[i],  typeof(string) );
		}
		info.AddValue( "hints_len",    hintsVis.Length,  typeof(int) );
		for(int i=0; i < hintsVis.Length; i++) {
			info.AddValue( "hints_" + i,    hintsVis[i],  typeof(int) );
		}
		// chore_progs.Length drives the chore loop, so chore_started and chore_ended must match
		// it. For two chores the keys run chore_len=2, then chore_progs_0, chore_started_0,
		// chore_ended_0, chore_progs_1 and so on.
		info.AddValue( "chore_len",    chore_progs.Length,  typeof(int) );
		for(int i=0; i < chore_progs.Length; i++) {
			info.AddValue( "chore_progs_" + i,    chore_progs[i],  typeof(int) );
			info.AddValue( "chore_started_" + i,    chore_started[i],  typeof(bool) );
			info.AddValue( "chore_ended_" + i,    chore_ended[i],  typeof(bool) );
		}
		info.AddValue( "choreProgress",    choreProgress,  typeof(int) );
	}
}

public class SavingInstance_Journal : SavingInstance_Base {

	public SavingInstance_Journal() {
	}

	override public string Save() {
		SaveData_Journal saveData = new SaveData_Journal();
		
		JournalMgr jmgr = GetComponent<JournalMgr>();
		// Hint visibility is read from the kill pages in order, so each saved index matches the
		// killPages index.
		saveData.hintsVis = new int[jmgr.killPages.Length];
		for(int i=0; i < jmgr.killPages.Length; i++) {
			saveData.hintsVis[i] = jmgr.killPages[i].hintsVisible;
		}
		saveData.cmission = jmgr.currentMission;
		saveData.cdate = jmgr.currentDate;
		saveData.cchapter = jmgr.currentChapter;
		saveData.speechHistory_prefix = new string[jmgr.linesHistory.Count];
		saveData.speechHistory_id = new string[jmgr.linesHistory.Count];
		saveData.speechHistory_suffix = new string[jmgr.linesHistory.Count];
		for(int i=0; i < jmgr.linesHistory.Count; i++) {
			saveData.speechHistory_prefix[i] = jmgr.linesHistory[i].prefix;
			saveData.speechHistory_id[i] = jmgr.linesHistory[i].id;
			saveData.speechHistory_suffix[i] = jmgr.linesHistory[i].suffix;
		}
		
		saveData.chore_progs = new int[jmgr.chores.Length];
		saveData.chore_started = new bool[jmgr.chores.Length];
		saveData.chore_ended = new bool[jmgr.chores.Length];
		// The loop bound comes from the new array, which was just sized from jmgr.chores, so both
		// have the same length.
		for(int i=0; i < saveData.chore_progs.Length; i++) {
			saveData.chore_progs[i] = jmgr.chores[i].progress;
			saveData.chore_started[i] = jmgr.chores[i].started;
			saveData.chore_ended[i] = jmgr.chores[i].finished;
		}
		saveData.choreProgress = jmgr.choreProgress;
		
		return Serialize<SaveData_Journal>( saveData );
	}
	
	override public void Load(string data) {
		SaveData_Journal loadData = Deserialize<SaveData_Journal>(data);
		JournalMgr jmgr = GetComponent<JournalMgr>();
		jmgr.currentMission = loadData.cmission;
		jmgr.currentDate = loadData.cdate;
		jmgr.currentChapter = loadData.cchapter;
		// The history is cleared before re-adding so loaded lines replace the current ones instead
		// of appending, and the UI update runs only once the list is complete.
		jmgr.linesHistory.Clear();
		for(int i=0; i < loadData.speechHistory_id.Length; i++) {
			jmgr.linesHistory.Add(
				new JournalMgr.JournalHistoryElement(
				loadData.speechHistory_prefix[i],
				loadData.speechHistory_id[i],
				loadData.speechHistory_suffix[i] ) );
		}
		jmgr.UpdateLinesHistoryUI();
		// Iterates over the live killPages rather than the saved array, so loadData.hintsVis must
		// have at least that many entries.
		for(int i=0; i < jmgr.killPages.Length; i++) {
			jmgr.killPages[i].hintsVisible = loadData.hintsVis[i];
		}
		// Chores are copied by saved index, so jmgr.chores must have at least as many entries as
		// were saved.
		for(int i=0; i < loadData.chore_progs.Length; i++) {
			jmgr.chores[i].progress = loadData.chore_progs[i];
			jmgr.chores[i].started = loadData.chore_started[i];
			jmgr.chores[i].finished = loadData.chore_ended[i];
		}
		jmgr.choreProgress = loadData.choreProgress;
	}
}
