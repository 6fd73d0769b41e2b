/*
 * Picks the HUD sprite for one player power every frame. Start finds the player by tag and the
 * named Power_Base component, and disables this script if either is missing. Update starts from a
 * normal/active flicker, and later checks override it in order: unusable or unaffordable shows
 * disabled, a recent activation or pending blink shows active, and a power unavailable in the
 * chapter shows empty and hides textObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerIndicatorIcon : MonoBehaviour {

	/// <summary>
	/// The flicker shows power_active for 0.1 s, then power_normal for 1 s.
	/// </summary>
	const float flickerDurA = 0.1f;
	const float flickerDurB = 1f;

	Power_Base power;
	public string powerComponent;
	Image img;

	Combustion comb;

	public Sprite power_normal;
	public Sprite power_active;
	public Sprite power_disabled;
	public Sprite power_empty;

	public GameObject textObj;

	float timeForFlickerChange;
	bool flickerMode;

	public string playerTag = "Player";

	void Start () {
	
		GameObject playerGo = GameObject.FindGameObjectWithTag(playerTag);
		if(!playerGo){
			enabled = false;
			Debug.LogWarning("Player object with a tag: [" + playerTag + "] was not found.");
			return;
		}

		// Looked up by type name, so powerComponent must match a component class name exactly.
		power = playerGo.GetComponent(powerComponent) as Power_Base;
		if(!power){
			enabled = false;
			Debug.LogWarning("Power component [" + powerComponent + "] was not found on [" + playerGo + "]");
		}

		// Exact type match; a subclass of Combustion is not treated as one.
		if (power && power.GetType () == typeof(Combustion)) {
			comb = (Combustion) power;
		}

		img = GetComponent<Image>();
	}
	
	void Update () {

		// Also stops work after a failed Start, which leaves power null.
		if(power == null) return;

		Sprite newSprite = power_normal;

		timeForFlickerChange -= Time.deltaTime;
		
		if(timeForFlickerChange < 0){
			
			flickerMode = !flickerMode;
			
			
			timeForFlickerChange = flickerMode?flickerDurA:flickerDurB;
		}
		
		if(flickerMode){
			
			newSprite = power_active;
		}

		if (comb && !comb.CombustionAvailable) {
			newSprite = power_disabled;
		}

		if (!power.IsPowerUsableToTarget ()) {
			newSprite = power_disabled;
		}

		// Runs after the usability check, so an active power or pending blink shows active even
		// without a valid target. Each true PoolPendingBlink consumes one blink.
		if(power.powerActive || power.PoolPendingBlink()){
			newSprite = power_active;
		}
		else if(!power.allowed || !power.HasEnoughMana())
		{			
			newSprite = power_disabled;
		}

		// Highest priority: an unavailable power shows empty whatever the checks above chose.
		if (!power.IsAvailableInChapter ()) {
			newSprite = power_empty;
			if(textObj)
				textObj.SetActive(false);
		}
		else if(textObj) {
			textObj.SetActive (true);
		}

		
		img.sprite = newSprite;
	}
}
