/*
 * A two-step mind-control power. The first press on a weak-minded target spends mana and stores
 * that target as source. A second press records the current target as destination and calls
 * source.Interact only when it matches source.requiredDestinationObject. Between the presses,
 * Update stuns the source every frame and drops it when its Route is hidden or missing or the
 * destination becomes inactive. It also places ui_hook_targetIcon over the source in canvas space.
 * Loading a save clears both fields.
 */
using UnityEngine;

public class MindControl : Power_Base {

	public bool Confirm(GameObject req){
		// A null req also matches while no destination has been recorded, because destination is
		// only assigned from a non-null target.
		return destination == req;
	}

	// is there anything to do here with the target?
	public bool IsPendingForDest(){
		// A stored source means the first press succeeded and a destination press is awaited.
		return source != null;
	}

	public static bool CurrentlyHasSource(){
		// Looks up MindControl on the Movement singleton's object; returns false when either one
		// is absent.
		MindControl m = Movement.GetInstance ()?Movement.GetInstance ().GetComponent<MindControl>():null;
		if (m && m.IsPendingForDest ())
			return true;
		return false;
	}

	private GameObject destination;
	private MindCon_Trg_Base source;

	void Start(){
		
		ui_hook_targetIcon.gameObject.SetActive (false);

		// Clears the pending pair on load, so a selection made before loading does not carry over.
		SavingManager.GetInstance ().OnLoaded += delegate {
			destination = null;
			source = null;
		};
	}

	private RectTransform rootCanvasRect;
	public RectTransform ui_hook_targetIcon;
	/// <summary>
	/// Indicator spawned over the current source; Update destroys it once source is cleared.
	/// </summary>
	private GameObject _NPCindicator;

	public override bool IsPowerUsableToTarget(){

		if (!TargetingMgr.GetInstance ()) {
			return false;
		}
		GameObject m = TargetingMgr.GetInstance ().GetCurrentTarget ();

		if (!m)
			return false;

		MindCon_Trg_Base c = m.GetComponent<MindCon_Trg_Base> ();
		if (!c)
			return false;

		// Selection needs a current target that carries a MindCon_Trg_Base reporting a weak mind.
		return c.GetWeakMind ();
	}

	void Update () {
	
		// Runs first, so an indicator whose source was cleared late in the previous frame is
		// removed at the start of this one.
		if (!source && _NPCindicator) {
			Destroy (_NPCindicator);
			_NPCindicator = null;
			ui_hook_targetIcon.gameObject.SetActive (false);
		}

		if (source) {
			Route rt = source.GetComponent<Route> ();
			if (rt) {
				// A source whose Route reports not visible is dropped, though the stun below still
				// applies this frame.
				if(!rt.GetVisible()){
					source = null;
					ui_hook_targetIcon.gameObject.SetActive(false);
				}

				// The stun is renewed every frame while the NPC stays selected.
				rt.AddStun(1);
			}
			else{
				// A source without a Route cannot be held and is released.
				source = null;
				ui_hook_targetIcon.gameObject.SetActive(false);
			}
		}

		// An inactive destination cancels the pending source.
		if (destination && !destination.activeInHierarchy) {
			source = null;
			ui_hook_targetIcon.gameObject.SetActive(false);
		}

		// The cleanup above runs even while menus or a fullscreen message block input.
		if (!GetIsAllowed () )
			return;

		if (InputManager.GetInstance ()) {
			if (InputManager.GetInstance ().GetButtonDown ("Mind control")) {

				// While a source is held, the second press skips the weak-mind test; mana is still
				// charged on both presses.
				if (!source) {
					if (!IsPowerUsableToTarget ())
						return;
				}

				if(!DoManaCost()){
					return;
				}

				// The target has no MindCon_Trg_Base. If it has a Route, the player gets a
				// message, the use event and the invalid sound, and the mana is already spent.
				MindCon_Trg_Base m =  GetFromTargeting<MindCon_Trg_Base> ();

				if(!m){
					GameObject trgGo = GetFromTargeting();
					if(trgGo && trgGo.GetComponent<Route>()){
						if(MessageMgr.GetInstance()){
														MessageMgr.GetInstance ().AddMessage(
							new MessageMgr.Message(
								LocalizationSys.GetWithKey("ID0660"),
								MessageMgr.MessageType.System
							));
						}
						
						DispatchPowerUseEvent();
						
						if(AudioMgr.GetInstance()){
							AudioMgr.GetInstance().PlaySound("invalid_action");
						}
					}
				}
				
				// First press: the target has a component and nothing is held yet.
				if(m && !source){
					
						if(m.GetWeakMind()){
							
							source = m;
							// Cleared so that a destination from an earlier attempt cannot satisfy
							// Confirm.
							destination = null;
							
							hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.PowerMindControl);
							
							DispatchPowerUseEvent();
							
							if(_NPCindicator)
								Destroy(_NPCindicator);
							
							// The previous indicator is destroyed first, so at most one follows a
							// source.
							_NPCindicator = hudIconSpawner.GetInstance().Spawn(m.transform, hudIconSpawner.SpawnType.MindControlledIndicator);
							
							if(AudioMgr.GetInstance()){
								AudioMgr.GetInstance().PlaySound("mindcontrol1");
							}
						}
						else{
							if(AudioMgr.GetInstance()){
								AudioMgr.GetInstance().PlaySound("invalid_action");
							}
							
							if(MessageMgr.GetInstance()){
														MessageMgr.GetInstance ().AddMessage(
							new MessageMgr.Message(
								LocalizationSys.GetWithKey("ID0660"),
								MessageMgr.MessageType.System
							));
							}
							
							DispatchPowerUseEvent();
						}
					
				}else{
					// Reached when a source is held, or when the target lacks a MindCon_Trg_Base.
					// Without a source, only destination is recorded.
					GameObject trgGo = GetFromTargeting();
					if(trgGo){
						destination = trgGo;
					}
					
					if(source){
						// E.g. a source that needs object D: pointing at D runs Interact, while
						// pointing elsewhere plays the invalid sound. Both outcomes clear the pair
						// below, so a miss needs a new selection.
						if(Confirm(source.requiredDestinationObject)){
							source.Interact(this);
							
							Route rt = source.GetComponent<Route>();
							if(rt)
								rt.AddStun(1);
							
							hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.PowerMindControl);
							
							// calculatedForStat makes the journal count each target once, however
							// often it is controlled.
							if(!source.calculatedForStat){
								source.calculatedForStat = true;
								if(JournalMgr.GetInstance()){
									JournalMgr.GetInstance().stats.AddMindControl();
								}
							}
							
							DispatchPowerUseEvent();
							
							if(AudioMgr.GetInstance()){
								AudioMgr.GetInstance().PlaySound("mindcontrol2");
							}
						}
						else{
							if(AudioMgr.GetInstance()){
								AudioMgr.GetInstance().PlaySound("invalid_action");
							}
						}
						
						destination = null;
						source = null;
					}
				}
				
				// Any press that reaches here marks the power active; the setter clears it after
				// 0.2 s.
				powerActive = true;
			}
		}
		
		// The icon is visible exactly while a source is held.
		ui_hook_targetIcon.gameObject.SetActive (source);
		if (source) {
			// Set every frame a source is held, so it stays true until 0.2 s after the selection
			// ends.
			powerActive = true;

			Vector3 wsPosToFollow = source.transform.position;
			// Raised 0.35 world units above the source's pivot.
			wsPosToFollow += Vector3.up * 0.35f;

			Vector3 pointPos = Camera.main.WorldToViewportPoint(wsPosToFollow);

			if(!rootCanvasRect){
				// The canvas is looked up once and cached; until one exists, the icon is not
				// repositioned.
				Canvas rootCanvas = UnityEngine.Object.FindObjectOfType<Canvas>();

				if(rootCanvas){
					rootCanvasRect = rootCanvas.transform as RectTransform;
				}
			}

			if(!rootCanvasRect)
				return;


			// Viewport coordinates in 0..1 are scaled to the canvas size; e.g. 0.5 on an 800-wide
			// canvas gives 400, measured from the icon's anchor.
			pointPos.x *= rootCanvasRect.rect.width;
			pointPos.y *= rootCanvasRect.rect.height;

			ui_hook_targetIcon.anchoredPosition = pointPos;
		}
	}
}
