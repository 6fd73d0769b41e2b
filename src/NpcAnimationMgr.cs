/*
 * Drives an NPC's AnimationSystem from its movement. Each frame, the change in position gives a
 * direction, and the matching prefixed clip is played: left, up, right or down, or a static clip
 * that faces the last direction. An override clip name takes over until it is cleared, with an
 * optional callback once playback stops. Setting Prefix rebuilds every clip name.
 */
using UnityEngine;
using System;

[SelectionBase]
public class NpcAnimationMgr : MonoBehaviour 
{
	Animator anim;
	public AnimationSystem asys;
	public bool initiateDirLock = false;
	
	public string initialPrefix = string.Empty;
	public bool initialPrefixSet { get; set; }
	
	public string overrideAnimation = string.Empty;
	
	Vector3 oldPos;
	
	[NonSerialized]	// SERIALIZATION FIX
	public Vector2 facingDir;	// last facing direction
	
	void Start () 
	{
		anim = GetComponentInChildren<Animator>();
		
		if(!asys) {
			asys = GetComponentInChildren<AnimationSystem>();
		}
		
		oldPos = transform.position;
		if(asys) {
			asys.DirectionLock = initiateDirLock;
		}
	}
	
	void Awake()
	{
		// If another script sets Prefix before Awake runs, initialPrefix is ignored.
		if(!abortInitialPrefixSetting && !initialPrefixSet)
		{
			Prefix = initialPrefix;
			initialPrefixSet = true;
		}
	}

	private bool abortInitialPrefixSetting = false;
	private string _prefix;
	public string Prefix {
		get { return _prefix; }
		set 
		{ 
			abortInitialPrefixSetting = true;
			
			_prefix = value;
			if(_prefix == null)
			{
				Debug.Log("Prefix was null at " + this, this);
				_prefix = string.Empty;
			}
			
			// For example, prefix "lawn" gives "lawn_left", while an empty prefix gives plain
			// "left".
			string preBase = _prefix;
			if(preBase.Length > 0) {
				preBase += "_";
			}
			aniStaticLeft = preBase + "staticLeft";
			aniStaticRight = preBase + "staticRight";
			aniLeft = preBase + "left";
			aniUp = preBase + "up";
			aniRight = preBase + "right";
			aniDown = preBase + "down";			
		}
	}
	
	private string aniStaticLeft;
	private string aniStaticRight;
	private string aniLeft;
	private string aniUp;
	private string aniRight;
	private string aniDown;
	
	public delegate void OverrideEndCallback();
	private OverrideEndCallback _ovrCallback;
	public void PlayOverrideOnce(string overrideAnim, OverrideEndCallback cb = null)
	{
		_ovrCallback = cb;
		overrideAnimation = overrideAnim;
	}
	
	public void ClearOverride()
	{
		_ovrCallback = null;
		overrideAnimation = string.Empty;
	}
	
	public void StopPlayback()
	{
		if(asys) {
			asys.Stop();
		}
	}
	
	public void RefreshSet()
	{
		if(!asys) {
			asys = GetComponentInChildren<AnimationSystem>();
		}
				
		if(asys) {
			// Runs one Update step so the current clip is chosen before the sprite is reassigned.
			Update();
			asys.ReAssignSprite();
		} else {
			Debug.Log("Couldn't RefreshSet on " + this);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(overrideAnimation != string.Empty)
		{
			asys.Play(asys.GetByKey(overrideAnimation));
			// The callback runs on the first frame the override has stopped playing and is then
			// dropped, so it fires only once.
			if(!asys.isPlaying && _ovrCallback != null) {
				_ovrCallback();
				_ovrCallback = null;
			}
			return;
		}
		
		Vector2 actual = (transform.position - oldPos).normalized;
		oldPos = transform.position;
		
		// The delta is normalized, so its length is 1 when moving and 0 when still; facingDir
		// therefore keeps the last movement direction while the NPC stands.
		if(actual.magnitude > 0.1F) {
			facingDir = actual;
		}
		
		if(anim) {
			anim.SetFloat("xspeed", (actual.x));
			anim.SetFloat("yspeed", (actual.y));
		}
		
		if(asys) {
			asys.Play(asys.GetByDirectionVector(actual, facingDir.x < 0 ? aniStaticLeft : aniStaticRight, aniLeft, aniUp, aniRight, aniDown));
		}
	}
}
