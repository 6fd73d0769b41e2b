/*
 * Caps the children of its own transform at maxNumber by destroying the first, oldest child in
 * each frame it is over the limit.
 */
using UnityEngine;


public class MessagePanelMgr : MonoBehaviour {

	static MessagePanelMgr instance;
	public int maxNumber = 5;

	void Awake() {
		instance = this;
	}

	public static MessagePanelMgr GetInstance() {
		return instance;
	}

	protected virtual void OnDestroy() {

		if ( instance == this ) {
			instance = null;
		}
	}

	public bool MessagesVisible() {
		return transform.childCount > 0;
	}

	void Update() {

		if ( transform.childCount > maxNumber ) {
			// Only one child is removed per frame, so an overshoot of several takes several
			// frames.
			Destroy( transform.GetChild( 0 ).gameObject );
		}
	}
}
