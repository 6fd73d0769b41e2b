/*
 * Keeps a speaker's "chore" topic in step with the journal. It finds the first unfinished journal
 * chore whose name is in chores and puts that chore's line into the BumpSpeak topic list. When
 * that topic is spoken, the chore is started in the journal. Update checks again whenever no chore
 * is current or the current one is finished, and loading a save runs the check again. Once no
 * chore is left, it fires finishedTrigger and stops polling.
 */
using UnityEngine;

public class ChoreGiving : MonoBehaviour 
{
	BumpSpeak bs;
	public string[] chores;
	[LocalizationField]
	public string[] overrideLines;	// same order as chores! might be empty.
	public string finishedTrigger = "OnChoresComplete";
	bool finalizedChores = false;
	
	int curChore = -1;
	
	/// <summary>
	/// Uses the override at the chores-list index when it exists and is non-empty; otherwise it
	/// uses the journal's own give line at the journal index.
	/// </summary>
	string GetChoreLine(int choreIndex, int defaultChore)
	{
		if(overrideLines.Length > choreIndex && overrideLines[choreIndex].Length > 0)
		{
			return overrideLines[choreIndex];
		}
		else
		{
			return JournalMgr.GetInstance().chores[defaultChore].choreGive;
		}
	}
	
	void AddChoreTopic(int choreIndex)
	{	
		// The new chore topic takes the place of the first existing Chore-type topic; placeAt
		// stays -1 when there is none.
		int placeAt = -1;
		for(int i = 0; i < bs.topics.Count; i++)
		{
			if(bs.topics[i].type == BumpSpeak.Topic.TopicType.Chore) {
				placeAt = i;
				break;
			}
		}
		bs.ReplaceTopic("chore", new string[] {GetChoreLine(choreIndex, curChore)}, true, placeAt);
		bs.ClearTopicIndexIfOver(placeAt);
	}
	
	/// <summary>
	/// Scans journal chores from last to first and keeps the last unfinished match found, so the
	/// lowest journal index wins; choreListIndex is its position in chores.
	/// </summary>
	void CheckChoreIndex()
	{
		int oldIndex = curChore;
		
		curChore = -1;
		
		int choreListIndex = -1;
		for(int i = JournalMgr.GetInstance().chores.Length-1;i >= 0; i--)
		{
			for(int j = 0; j < chores.Length; j++)
			{
		if(
			JournalMgr.GetInstance().chores[i].choreName == chores[j] &&
			!JournalMgr.GetInstance().chores[i].finished) 
					{
						curChore = i;
						choreListIndex = j;
						break;
					}
			}
		}
		
		if(curChore < 0)
		{
			finalizedChores = true;
			if(finishedTrigger != string.Empty) {
				TriggerHandler.FireTrigger(gameObject, finishedTrigger, true, true);
			}
		}
		
		// The topic is rebuilt only when the current chore changed or the topic is missing, so an
		// unchanged chore keeps its place.
		if(oldIndex != curChore || !bs.HasTopic("chore"))
		{
			if(bs)
			{
				if(bs.HasTopic("chore")) {
					if(curChore == -1) {
						bs.RemoveTopic("chore");
					} else {
						AddChoreTopic(choreListIndex);
					}
				}
				else if(curChore >= 0)
				{
					AddChoreTopic(choreListIndex);
				}
			}
		}
	}
	
	void Start () 
	{
		bs = GetComponent<BumpSpeak>();
		if(!bs) {
			bs = GetComponentInParent<BumpSpeak>();
		}
		InitCurrentChore();
		
		if(SavingManager.GetInstance())
		{
			SavingManager.GetInstance().OnLoaded += InitCurrentChore;
		}
		bs.OnSpeak += AddTask;
	}
	
	void OnDestroy()
	{
		if(SavingManager.GetInstance())
		{
			SavingManager.GetInstance().OnLoaded -= InitCurrentChore;
		}
	}
	
	void InitCurrentChore()
	{
		// Skipped for inactive objects, including load callbacks that arrive while the object is
		// inactive.
		if(!gameObject.activeInHierarchy)
			return;
		finalizedChores = false;
		
		CheckChoreIndex();
		if(curChore < 0 && finishedTrigger != string.Empty) {
			TriggerHandler.FireTrigger(gameObject, finishedTrigger, true, true);
		}
	}
	
	void Update () 
	{
		if(finalizedChores)
			return;
			
		if(curChore < 0
		|| (JournalMgr.GetInstance() && JournalMgr.GetInstance().chores[curChore].finished))
		{
			CheckChoreIndex();
		}
	}
	
	void AddTask(string topicName)
	{
		if(topicName != "chore")
			return;
		if(curChore >= 0)
		{
			JournalMgr.GetInstance().StartChore(curChore);
		}
	}
}
