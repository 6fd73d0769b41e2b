/*
 * Shows on-screen messages in two ways: Dialog and System messages become prefab instances stacked
 * under msgHost, each with a timed lifetime that starts when the previous one runs out, while
 * Fullscreen messages reuse one fixed text panel. ShowIconFullscreen drives a second fixed panel
 * that also shows a sprite. A static instance lets other code reach the manager. A skip flag,
 * cleared in Update once no FullMotionVideo menu is open, keeps the skip prompt from being queued
 * twice.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



public class MessageMgr : MonoBehaviour {

	public Transform msgPrefab;
	public Transform msgHost;
	public Transform msgHostFullscreen;
	public Transform msgHostFullscreenIcon;

	public Text msgTextFullscreen;
	public Text msgTextFullscreenIcon;

	public Image msgIconFullscreenIcon;

	public enum MessageType {
		Dialog,
		System,
		Fullscreen
	}

	//****************************************
	//	Skip stuff

	GameObject skipGO;
	/// <summary>
	/// Set once the skip prompt is queued; Update clears it when no FullMotionVideo instance exists
	/// or its menu is closed, which lets the prompt appear again.
	/// </summary>
	bool _isSkipTaken;

	bool IsSkipTaken {
		get { return _isSkipTaken; }
		set { _isSkipTaken = value; Debug.Log( "IsSkipTaken = " + value ); }
	}

	public void ShowSkipMessage() {
		StartCoroutine( internal_ShowSkipMessage() );
	}

	IEnumerator internal_ShowSkipMessage() {

		// Waits until at least 0.1 seconds after the level loaded before deciding whether to show
		// the prompt.
		while ( Time.timeSinceLevelLoad < 0.1f ) { yield return null; }

		// A destroyed GameObject compares as false in Unity, so this blocks only while the
		// previous prompt object is still alive.
		if ( skipGO ) {
			Debug.Log( "Skip message cancelled since skipGO already exists (" + Time.time + ") [" + skipGO + "].", skipGO );
			yield break;
		}

		if ( IsSkipTaken ) {
			Debug.Log( "Skip message cancelled since IsSkipTaken == true" );
			yield break;
		}
	
		skipGO = AddMessage( new Message( LocalizationSys.GetWithKey( "ID2342" ), MessageMgr.MessageType.System ) );
		IsSkipTaken = true;

		Debug.Log( "Skip msg added (" + Time.time + ")" );
	}

	//****************************************

	public class Message {

		string _text;
		Color _color = Color.white;
		MessageType _type;
		/// <summary>
		/// Seconds the message stays up; this default is overwritten by CalculateDuration or by the
		/// full constructor.
		/// </summary>
		float _duration = 1;
		bool _specialMode;
		bool _fitText;
		bool _typeOut;

		public Message( string txt, MessageType tp ) {
			_text = txt;
			_type = tp;
					switch ( tp ) {
					case MessageType.Dialog:
							_color = Color.white;
							break;

					case MessageType.System:
							_color = new Color( 1.0f, 1.0f, 0.5f );
							break;

					case MessageType.Fullscreen:
						_color = new Color( 0.7f, 0.7f, 0.7f );
						break;
					}
			CalculateDuration();
		}

		public Message( string txt, MessageType tp, Color c, float dur = 0, bool specialMode = false, bool fitText = false, bool typeOut = false ) {

			_text = txt;
			_type = tp;
			_color = c;
			_duration = dur;
			_specialMode = specialMode;
			_fitText = fitText;
			_typeOut = typeOut;

			// A dur of 0, which is the default, means the duration is derived from the text length
			// instead.
			if ( duration == 0 ) {
				CalculateDuration();
			}
		}

		/// <summary>
		/// Duration grows with text length: 20 characters give 20 * 0.05 + 1 = 2 seconds.
		/// </summary>
		void CalculateDuration() {
			float charDur = 0.05f;
			float base_dur = 1.0f;
			_duration = ( _text.Length ) * charDur + base_dur;
		}

		public string text { get { return _text; } }

		public Color color { get { return _color; } }

		public MessageType type { get { return _type; } }

		public float duration { get { return _duration; } }

		public bool specialMode { get { return _specialMode; } }
		
		public bool Terminated { get; set; }

		public bool fitText { get { return _fitText; } }

		public bool typeOut { get { return _typeOut; } }

	};

	public GameObject AddMessage( Message msg ) {

		// full screen behaviour

		if ( msg.type == MessageType.Fullscreen ) {
			// Fullscreen messages bypass the stacked list and get no per-message GameObject, hence
			// the null return.
			ArmFullscreenTxt( msg );

			return null;
		}

		float delay = 0;
		// The newest message is the last child, and its remaining lifetime is added to the new
		// message's duration so the new one outlasts it. For example, if the previous message had
		// duration 3 and began 1 second ago, the delay is 2, and a new 2-second message gets
		// duration 4.
		if ( msgHost.childCount > 0 ) {
			MsgTimedDestroy fadeOut = msgHost.GetChild( msgHost.childCount - 1 ).GetComponent<MsgTimedDestroy>();
			delay = ( fadeOut.duration - ( Time.time - fadeOut.beginingTime ) );
		}

		Transform newMsg = Instantiate<Transform>( msgPrefab );
		// Passing false keeps the prefab's local layout values instead of preserving its world
		// position.
		newMsg.SetParent( msgHost, false );

		MsgTimedDestroy fo = newMsg.GetComponent<MsgTimedDestroy>();
		fo.duration = msg.duration + delay;



		fo.msgObject = msg;


		Text tx = newMsg.GetComponentInChildren<Text>();
		tx.color = msg.color;
		tx.text = msg.text;

		return newMsg.gameObject;
	}

	/// <summary>
	/// True while either fullscreen panel is shown.
	/// </summary>
	public bool IsFullscreenActive() {
		return msgHostFullscreen.gameObject.activeSelf || msgHostFullscreenIcon.gameObject.activeSelf;
	}

	public void ShowIconFullscreen( Message msg, Sprite icon ) {

		msgHostFullscreenIcon.gameObject.SetActive( true );

		if ( msg.typeOut ) {
			msgTextFullscreenIcon.GetComponent<uiFSTextTyper>().Arm( msg.text, true );
		} else {
			msgTextFullscreenIcon.GetComponent<uiFSTextTyper>().Cancel();
			msgTextFullscreenIcon.text = msg.text;
		}


		// TimedDisable switches the panel off after the message's duration, and
		// DisableByMsgTerminate is also handed the message object.
		msgHostFullscreenIcon.GetComponent<TimedDisable>().Arm( msg.duration );

		msgHostFullscreenIcon.GetComponent<DisableByMsgTerminate>().msgObject = msg;

		msgHostFullscreenIcon.GetComponent<Image>().enabled = false;
		uiTextBlinker blinker = msgTextFullscreenIcon.gameObject.GetComponent<uiTextBlinker>();
		if ( blinker ) {
			// The blinker runs only for messages created with specialMode.
			blinker.enabled = msg.specialMode;
		}

		msgTextFullscreenIcon.resizeTextForBestFit = false;
		msgTextFullscreenIcon.enabled = true;

		msgIconFullscreenIcon.sprite = icon;

		msgHostFullscreenIcon.GetComponent<Image>().enabled = true;

		// The text-only panel in ArmFullscreenTxt does not set allowOverride; only the icon panel
		// does.
		msgHostFullscreenIcon.GetComponent<DisableByMsgTerminate>().allowOverride = true;
	}

	/// <summary>
	/// Same sequence as ShowIconFullscreen, but for the text-only panel, without the sprite or
	/// allowOverride.
	/// </summary>
	void ArmFullscreenTxt( Message msg ) {
		msgHostFullscreen.gameObject.SetActive( true );

		if ( msg.typeOut ) {
			msgTextFullscreen.GetComponent<uiFSTextTyper>().Arm( msg.text, true );
		} else {
			msgTextFullscreen.GetComponent<uiFSTextTyper>().Cancel();
			msgTextFullscreen.text = msg.text;
		}


		msgHostFullscreen.GetComponent<TimedDisable>().Arm( msg.duration );

		msgHostFullscreen.GetComponent<DisableByMsgTerminate>().msgObject = msg;

		msgHostFullscreen.GetComponent<Image>().enabled = false;
		uiTextBlinker blinker = msgTextFullscreen.gameObject.GetComponent<uiTextBlinker>();
		if ( blinker ) {
			blinker.enabled = msg.specialMode;
		}

		msgTextFullscreen.resizeTextForBestFit = false;
		msgTextFullscreen.enabled = true;
	}


	/// <summary>
	/// Only the text-only fullscreen panel's typer is checked; a missing text or typer counts as
	/// not typing.
	/// </summary>
	public bool GetIfTypingTextNotCompleted() {
		 
		if ( !msgTextFullscreen ) {
			return false;
		}

		uiFSTextTyper fsTextTyper = msgTextFullscreen.GetComponent<uiFSTextTyper>();

		if ( fsTextTyper ) {
			return fsTextTyper.IsRunning;
		}

		return false;
	}

	public void CompleteTypingText() {

		if ( !msgTextFullscreen ) {
			return;
		}

		uiFSTextTyper fsTextTyper = msgTextFullscreen.GetComponent<uiFSTextTyper>();

		if ( fsTextTyper ) {
			fsTextTyper.Complete();
		}
	}

	/// <summary>
	/// Set in Awake, again in Start, and whenever Update finds it null, so the most recent manager
	/// to run those steps holds it.
	/// </summary>
	static MessageMgr instance;

	void Awake() {
		instance = this;
	}

	public static MessageMgr GetInstance() {
		return instance;
	}

	protected virtual void OnDestroy() {

		// Clears the static reference only if this object still owns it, so a newer manager's
		// reference survives.
		if ( instance == this ) {
			instance = null;
		}
	}

	void Start() {
		InitMessageView();
	}


	void InitMessageView() {

		instance = this;

		// Removes any messages left under msgHost in the scene, walking from the last child down
		// to the first.
		for ( int i = msgHost.childCount - 1; i >= 0; i-- ) {
			Debug.Log( "init destroy [" + msgHost.GetChild( i ).GetComponent<Text>().text + "] (" + Time.time + ")" );
			Destroy( msgHost.GetChild( i ).gameObject );
		}
	}


	void Update() {

		if ( instance == null ) {
			instance = this;
		}

		// Disable dialog (Tell Me About This portion of the cave map) if a menu has been opened
		if ( MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen() && msgHostFullscreenIcon ) {
			msgHostFullscreenIcon.gameObject.SetActive( false );
		}

		if ( IsSkipTaken ) {					// if skip taken

			if ( FullMotionVideo.GetInstance() ) {	// FMV instance exists
				if ( !FullMotionVideo.GetInstance().IsMenuOpen() ) {	// if FMV menu not open
					IsSkipTaken = false;	// enable message to appear on escape
				}
			} else {

				IsSkipTaken = false;		// no FMV instance? - means we're not watching a video -> allow to press skip msg again
			}
		}
	}
}
