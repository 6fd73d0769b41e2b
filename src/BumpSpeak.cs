using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class BumpSpeak : MonoBehaviour {
	// Namespacing...
	[System.Serializable()]
	public class Container {
	    public string[] lines;
	}

	// For saving purpose...
	[System.Serializable]
	public class Topic {
		// # Custom content #
		public enum TopicType {
			Important, Chore, Mundane
		}

		// If true, any new dialog on another BumpSpeak will interrupt dialog happening on this BumpSpeak. Other factors such as dontOverrideIfSpeakingAlready being true could nullify the effect of this variable.
		public bool topicIsInterruptive = true;

		public string key;
		[LocalizationField()] public string[] lines;
		public bool hasReadTopic = false;

		public TopicType type = TopicType.Mundane;

		public Topic(string k, string[] l) {
			key = k;
			lines = l;
			hasReadTopic = false;
		}

		public Topic() {
			if (lines == null) {
				lines = new string[0];
			}
			hasReadTopic = false;
		}
	} // End of local class...

	// Custom content...
	[Tooltip("Name of tag for player")]
	public string playerTag = "Player";
	[Tooltip("Range at which to Target with BumpSpeak")]
	public float	speakRadius = 0.5f;
	public float	durationBetweenTriggers = 10f;

	// If yes, NPCs will not enable their targeting reticle if the player has an item in hand that can be used on the NPC.
	public bool disallowItemUseWhenTargeted = true;

	// This is here to allow for setting the lines at instantiation, e.g on a poster instantiate, set it's text to be random from a table of strings at instantiation.
	public bool dontOverrideIfSpeakingAlready = false;

	public List<Topic> topics = new List<Topic>();

	// Specialized one-off dialog gameobjects that trigger exclusively from a bumpspeak object
	public Trigger_MultiDialog overrideMultiConversation;
	// If yes, the next time the bumpspeak is triggered with an override multiconversation present, it will run the multiconversation.
	public bool triggerMultiConvoNextIfAvailable = true;

	private string overrideLine = string.Empty;

	public bool speechInterrupts = true;

	private DialogOverTime _tot;
	
	public int topicIndex = 0;
	public bool armTrigger = false;

	private float canTriggerTime = 0f;
	public bool allowAutoSpeech = false;

	public delegate void SpeakingEv(string topicStr);
	public event SpeakingEv OnSpeak;

	private GameObject trg;
	private Route route;

	// Will not trigger speech while this time is greater than the current game time...
	private float _extWaitTime = 0f;

	private Confu_Trg_DelayedAlert _delAl = null;
	bool _delAlAbort = false;
	
	/// <summary>
	/// An assigned override multi-conversation counts as unread while it is still queued to run
	/// next, even when every topic has been read.
	/// </summary>
	public bool HasUnreadTopics() {
		if (triggerMultiConvoNextIfAvailable && overrideMultiConversation) {
			return true;
		}
		
		for (int i = 0; i < topics.Count; ++i) {
			if (topics[i].hasReadTopic == false) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Looked up lazily and cached. If the component is missing the getter returns null, which
	/// IsCurrentlySpeaking treats as not speaking.
	/// </summary>
	private DialogOverTime CurrentDialogOverTime {
		get {
			if (!_tot) {
				_tot = GetComponent<DialogOverTime>();
			}
			return _tot;
		}
	}

	public bool IsCurrentlySpeaking() {
		if (CurrentDialogOverTime == null) {
			return false;
		}
		return CurrentDialogOverTime.IsSpeaking();	
	}

	/// <summary>
	/// An index past the end of the list reports Mundane, so no new-lines indicator is shown for
	/// it.
	/// </summary>
	public Topic.TopicType NextTopicType() {
		if (triggerMultiConvoNextIfAvailable && overrideMultiConversation) {
			// An override multi conversation counts as an important...
			return Topic.TopicType.Important;
		} else if (topicIndex < topics.Count) {
			return topics[topicIndex].type;
		}
		return Topic.TopicType.Mundane;
	}

	// Topic modification operations...
	public void AddTopic(Topic t, int index = -1) {
		if (index >= 0) {
			topics.Insert(index, t);
		} else {
			topics.Add(t);
		}
	}

	/// <summary>
	/// An existing topic gets its new lines and becomes unread again. Only the key "chore" changes
	/// its type. Other keys keep whatever type they already had.
	/// </summary>
	public void ReplaceTopic(string t, string[] l, bool create, int index = -1)
	{
		Topic topic = GetTopic(t);
		if (topic != null) {
			topic.lines = l;
			topic.hasReadTopic = false;
			if (t == "chore") {
				topic.type = Topic.TopicType.Chore;
			}
		} else {
			if (create) {
				Topic TopicCreated = new Topic(t, l);

				if (t == "chore") { // The "chore" topic is special, as it's reserved for busywork tasks!
					TopicCreated.type = Topic.TopicType.Chore;
				}

				AddTopic(TopicCreated, index);
			}
		}
	}

	/// <summary>
	/// Searches from the end, so with duplicate keys the last matching topic is the one found.
	/// </summary>
	public bool HasTopic(string t) {
		int i = topics.Count;
		while (i-- > 0) {
			if (topics[i].key == t) {
				return true;
			}
		}
		return false;
	}

	public bool HasTopic(Topic t) {
		int i = topics.Count;
		while (i-- > 0) {
			if (topics[i] == t) {
				return true;
			}
		}
		return false;
	}

	public Topic GetTopic(string t) {
		int i = topics.Count;
		while (i-- > 0) {
			if (topics[i].key == t) {
				return topics[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Removes only the last topic with this key. topicIndex is left alone, and GetNextLine wraps
	/// it if it now points past the end.
	/// </summary>
	public bool RemoveTopic(string t) {
		int i = topics.Count;
		while (i-- > 0) {
			if (topics[i].key == t) {
				topics.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public bool RemoveTopic(Topic t) {
		int i = topics.Count;
		while (i-- > 0) {
			if (topics[i] == t) {
				topics.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public bool RemoveTopic(int i) {
		if (i >= 0 && i < topics.Count) {
			topics.RemoveAt(i);
			return true;
		} // Else return false as we were unable to remove it...
		return false;
	}

	public void ReplaceTopicsWith(Topic t) {
		topics.Clear();

		topics.Add(t);
		topicIndex = 0;
	}

	public void ClearTopicIndex() {
		topicIndex = 0;
	}

	/// <summary>
	/// Clamps to ind, then to zero. For example, index 5 with ind 2 gives 2, and ind -1 gives 0.
	/// </summary>
	public void ClearTopicIndexIfOver(int ind) {
		if (topicIndex > ind) {
			topicIndex = ind;
		}
		if (topicIndex < 0) {
			topicIndex = 0;
		}
	}

	/// <summary>
	/// If no topic matches, the index stays unchanged.
	/// </summary>
	public void SetTopicIndexTo(string topicName) {
		int i = topics.Count;
		while (i-- > 0) {
			if (topics[i].key == topicName) {
				topicIndex = i;
				return;
			}
		}
	}
	
	// Requests the next Line in the list... Will not return the same line twice if flagRead is true and the only available line has been flagged as read...
	private string[] GetNextLine(bool flagRead = false) {
		// An override line is returned once and then cleared, so the topic index and read flags
		// are left untouched for it.
		if (overrideLine.Length > 0) {
			string l = overrideLine;
			overrideLine = string.Empty;
			return new string[] { l };
		}

		if (topics.Count == 0) {
			return new string[] {"NO TOPICS"};
		}

		if (topicIndex >= topics.Count)
		{
			// Go find the first non-chore topic, because chores are handled differently and they cannot be cycled through sequentially...
			// With no Mundane topic, start over from the first one.
			topicIndex = 0;
			for (int i = 0; i < topics.Count; ++i) {
				if (topics[i].type == Topic.TopicType.Mundane) {
					topicIndex = i;
					break;
				}
			}
		}

		// Chore topics repeat the same lines without advancing, so the same chore is served until
		// it is replaced or removed.
		if (topics[topicIndex].type == Topic.TopicType.Chore)
		{	// Don't advance the topic index on chores...
			return topics[topicIndex].lines;
		}
		else
		{	// If we're on a regular topic, advance the topic index...
			topicIndex++;

			// Flag the thing as read if we wish...
			if (flagRead)
			{
				// The index has already been advanced, so the topic just spoken is at topicIndex -
				// 1.
				topics[topicIndex - 1].hasReadTopic = true;
			}
			return topics[topicIndex - 1].lines;
		}
	}

	public void OverrideSay(string line) {
		Debug.Log("Override line: " + line + " @" + gameObject);
		overrideLine = line;
	}

	void Start () {
		trg = GameObject.FindGameObjectWithTag(playerTag);
		// Without a player object, Update has nothing to measure distance against, so the
		// component turns itself off.
		if (!trg) {
			enabled = false;
		}

		route = GetComponent<Route>();
	}

	void Awake() {
		// Initialize all topics to be unread when the object spawns...
		for (int i = 0; i < topics.Count; ++i) {
			topics[i].hasReadTopic = false;
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, speakRadius);
	}

	void OnDestroy() {
		OnSpeak = null;

	}

	public float ExternalWaitTime {
		get { 
			return _extWaitTime;
		} 
		set {
			// Can only push the wait later. For example, with it at 20, setting 15 keeps 20.
			// ResetExternalWaitTime is the only way to shorten it.
			_extWaitTime = Mathf.Max(_extWaitTime, value);
		}
	}

	public void ResetExternalWaitTime() {
		_extWaitTime = 0f;
	}

	private Confu_Trg_DelayedAlert DelayedAlert {
		get {
			// _delAlAbort makes the GetComponent lookup happen only once, so a missing component
			// is not searched for every frame.
			if (!_delAl && !_delAlAbort) {
				_delAl = GetComponent<Confu_Trg_DelayedAlert>();
				_delAlAbort = true;
			}
			return _delAl;
		}
	}

	private GameObject _newLinesGO = null;

	Topic.TopicType _spawnedNewLineIndicatorType = Topic.TopicType.Mundane;

	public void TriggerSpeech() {
		if (triggerMultiConvoNextIfAvailable && overrideMultiConversation) {
			overrideMultiConversation.OnTrigger();
			triggerMultiConvoNextIfAvailable = false;
			return;
		}

		if (dontOverrideIfSpeakingAlready && CurrentDialogOverTime.IsSpeaking()) {
			return;
		}

		string tpcKey = string.Empty;
		// The key is read before GetNextLine advances the index. If the index is past the end,
		// OnSpeak gets an empty key even though a wrapped topic is spoken.
		if (topicIndex < topics.Count) {
			tpcKey = topics[topicIndex].key;
		}

		CurrentDialogOverTime.Arm(GetNextLine(true), speechInterrupts);

		if (JournalMgr.GetInstance()) {
			JournalMgr.GetInstance().stats.AddSpokenPerson(CurrentDialogOverTime.CharacterName);
		}

		if (OnSpeak != null) {
			OnSpeak(tpcKey);
		}

		if (armTrigger) {
			TriggerHandler.FireTrigger(gameObject, "OnTrigger", true, true);
		}

		// Auto speech is blocked until the dialog finishes plus the gap. For example, a 4 s dialog
		// with the default 10 s gap waits 14 s.
		canTriggerTime = Time.time + CurrentDialogOverTime.GetTotalDuration() + durationBetweenTriggers;
	}

	// This returns the item equipped on the player if it is one that the speak event can use... It will return a null Inventory_Item if the player can actually speak to the person, and it will return the item object if the player should be prompted by interacting with this bumpspeak to initiate an item use...
	private Inventory_Item HasUsableItemEquipped() {
		if (!Inventory.GetInstance()) {
			return null;
		}

		ItemUseArea iua = GetComponentInChildren<ItemUseArea>();
		Inventory_Item iInHand = Inventory.GetInstance().GetHolsteredItemObject();
		if (iInHand == null) {
			return null;
		}

		// If there's no item use area, it means the NPC can accept a gift from anywhere on the map.
		if (!iua) {
			// With no area on this object, every ItemUseArea in the scene is scanned for one that
			// accepts the held item.
			ItemUseArea[] allIUAreas = FindObjectsOfType<ItemUseArea>();
			for (int i = 0; i < allIUAreas.Length; ++i) {
				// The held item matches by its own type name or its direct base type name.
				if (!allIUAreas[i].allowedItem.Contains(iInHand.GetType().ToString()) && !allIUAreas[i].allowedItem.Contains(iInHand.GetType().BaseType.ToString())) {
					continue;
				}
				// This `if` checks both that the player is inside the iua, and that the player is targeting the iua...
				if (allIUAreas[i].CheckInside(Movement.GetInstance().transform.position)) {
					GameObject tge = null;
					TargetingItem tgiChk = allIUAreas[i].GetComponentInChildren<TargetingItem>();
					if (tgiChk) {
						tge = tgiChk.gameObject;
					}
					// An external targeting object takes precedence over a TargetingItem child.
					if (allIUAreas[i].externalTargetingObject) {
						tge = allIUAreas[i].externalTargetingObject;
					}

					if (TargetingMgr.GetInstance().GetCurrentTarget() == tge) {
						return iInHand;
					}
				}
			}
		} else {
			if (iInHand != null && (iua.allowedItem == iInHand.GetType().ToString() || iua.allowedItem == iInHand.GetType().BaseType.ToString())) {
				// This structure is duplicated in TargetingMgr.cs, if this is updated make sure to update there too.
				GameObject tge = null;
				TargetingItem tgiChk = iua.GetComponentInChildren<TargetingItem>();
				if (tgiChk) {
					tge = tgiChk.gameObject;
				}
				if (iua.externalTargetingObject) {
					tge = iua.externalTargetingObject;
				}

				if (TargetingMgr.GetInstance().GetCurrentTarget() == tge) {
					return iInHand;
				}
			}
		}

		return null;
	}

	void Update () {
		if (!trg) {
			return;
		}

		if (route != null) {
			if (!route.currentFloor.activeInHierarchy) {
				return;
			}
		}

		// Do not allow this to trigger while any menu is open EXCEPT for the hud... This is so it animates while menus are open.
		if (MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze)) {
			return;
		}

		if (MessageMgr.GetInstance() && MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf) {
			return;
		}

		if (Time.time < ExternalWaitTime) {
			return;
		}

		if (DelayedAlert) {
			if (DelayedAlert.IsConfused) {
				return;
			}
		}

		if (MindControl.CurrentlyHasSource()) {
			return;
		}

		if (route) {
			if (!route.GetVisible()) {
				return;
			}
		}

		// Mmm... This code to spawn indicators will do it every frame, which should be okay right?
		if (HasUnreadTopics() && NextTopicType() != Topic.TopicType.Mundane && !IsCurrentlySpeaking()) {
			// The icon is destroyed when the next topic type changes, so it respawns with the
			// right look for Chore or Important.
			if (NextTopicType() != _spawnedNewLineIndicatorType) {
				Destroy(_newLinesGO);
			}

			if (!_newLinesGO) {
				hudIconSpawner.SpawnType spawnType = hudIconSpawner.SpawnType.NewLines;
				if (NextTopicType() == Topic.TopicType.Chore) {
					spawnType = hudIconSpawner.SpawnType.NewLinesChore;
				}

				if (hudIconSpawner.GetInstance()) {
					_newLinesGO = hudIconSpawner.GetInstance().Spawn(transform, spawnType);
					_spawnedNewLineIndicatorType = NextTopicType();
				}
			}
		} else {
			if (_newLinesGO) {
				Destroy(_newLinesGO);
				_spawnedNewLineIndicatorType = Topic.TopicType.Mundane;
			}
		}

		bool bump = (!DialogMgr.GetInstance().IsActiveOrJustSkipped && InputManager.GetInstance().GetButtonDown("Use"));

		// In some situations, initiation by press event is disallowed...
		if (bump) {
			// A press only counts when this object is the current target and the inventory is not
			// locked.
			if (TargetingMgr.GetInstance().GetCurrentTarget() != gameObject) {
				bump = false;
			}
			if (Inventory.GetInstance().InventoryLocked >= Time.time) {
				bump = false;
			}
		}

		if ((transform.position - trg.transform.position).magnitude < speakRadius) {			
			bool doMeSpeak = bump;
			// Auto speech fires only inside the radius and only after canTriggerTime, which
			// TriggerSpeech sets.
			if (allowAutoSpeech && Time.time > canTriggerTime) {
				doMeSpeak = true;
			}

			if (doMeSpeak) {
				Inventory_Item usableItem = HasUsableItemEquipped();
				// A usable held item turns the interaction into item use instead of speech.
				if (usableItem != null) {
					Debug.Log("Rerouting close prox bump speak to use");
					usableItem.Use(Inventory.GetInstance().gameObject);
				} else {
					TriggerSpeech();
				}
			}
		} else if (bump && !MenuStacking.GetInstance().GetWasMenuOpenJustNow()) {
			Debug.Log("Initiating assisted speak event...");
			if (Movement.GetInstance())
			{
				Movement.PathFindCompleteCallback PFCallback = delegate() {
					// The code in here is what actually triggers the speech event...
					bool itemWasInHand = false;
					Inventory_Item usableItem = HasUsableItemEquipped();
					if (usableItem != null) {
						Debug.Log("Rerouting the speak event into item use area...");
						usableItem.Use(Inventory.GetInstance().gameObject);
						itemWasInHand = true;
					}
					if (!itemWasInHand) {
						// On arrival the check allows double the radius, since the NPC may have
						// moved. For example, a radius of 0.5 accepts 1.0.
						if ((transform.position - trg.transform.position).magnitude < speakRadius * 2) {
							Debug.Log("Reached the item use area, attempting to trigger speech...");
							TriggerSpeech();
						} else {
							Debug.Log("The speech target has moved away from the trigger radius, retargeting to the new location...");
							if (!route || route.GetVisible()) {
								Movement.GetInstance().RetargetPathfinding(this.transform.position);
							}
						}
					}
				}; // Delegate end

				Movement.GetInstance().SetPathfindDestination(transform.position, Movement.PathfindMode.Speech, PFCallback, speakRadius);
			}
		}
	}
}
