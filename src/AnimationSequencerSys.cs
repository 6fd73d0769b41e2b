using UnityEngine;

/// <summary>
/// Plays a scripted sequence: steps run in list order once their time (seconds after Launch) has
/// passed, each switching objects on or off and firing a trigger by name on its target, such as a
/// kill's CutsceneEnd. Skipping runs the remaining steps at once; cancelling drops them.
/// </summary>
public class AnimationSequencerSys : MonoBehaviour
{
	[System.Serializable]
	public class Step
	{
		public float time;
		public GameObject activate;
		public GameObject deactivate;
		public GameObject target;
		public string trigger;
	}

	public Step[] steps = new Step[0];

	bool _isPlaying;
	bool _autoSkip = true;
	bool _manualSkip = true;
	float _startTime;
	int _next;

	public bool IsPlaying { get { return _isPlaying; } }

	/// <summary>
	/// Starts from the first step, activating this object and hiding the target UI while it plays.
	/// </summary>
	public void Launch()
	{
		gameObject.SetActive(true);
		_startTime = Time.time;
		_next = 0;
		_isPlaying = true;
		if (TargetingMgr.GetInstance()) TargetingMgr.GetInstance().RegisterAniSeqSys(this);
		RunSteps(0f);
	}

	/// <summary>Stops at once without running the remaining steps.</summary>
	public void CancelSequencePlayback()
	{
		_isPlaying = false;
	}

	/// <summary>Turns off skipping by the "Skip all cutscenes" debug toggle.</summary>
	public void DisableAutoSkip()
	{
		_autoSkip = false;
	}

	/// <summary>Turns off skipping by the player's skip key.</summary>
	public void PreventManualSkip()
	{
		_manualSkip = false;
	}

	/// <summary>Ends the sequence at once, running the remaining steps in order.</summary>
	public void AutoSkip()
	{
		if (_isPlaying) RunSteps(float.MaxValue);
	}

	void Update()
	{
		if (!_isPlaying) return;
		if ((_manualSkip && InputManager.GetInstance() && InputManager.GetInstance().GetSkipKeyDown())
			|| (_autoSkip && FullMotionVideo.GetInstance() && FullMotionVideo.GetInstance().ForceSkipAll))
		{
			AutoSkip();
			return;
		}
		RunSteps(Time.time - _startTime);
	}

	void RunSteps(float upTo)
	{
		// A step's trigger may cancel the sequence, so playback is checked before each step.
		while (_isPlaying && _next < steps.Length && steps[_next].time <= upTo)
		{
			Step s = steps[_next++];
			if (s.activate) s.activate.SetActive(true);
			if (s.deactivate) s.deactivate.SetActive(false);
			if (s.target && !string.IsNullOrEmpty(s.trigger)) TriggerHandler.FireTrigger(s.target, s.trigger, true, true);
		}
		if (_next >= steps.Length) _isPlaying = false;
	}
}
