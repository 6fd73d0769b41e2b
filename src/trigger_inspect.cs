/*
 * Shows a fullscreen description of the inspected target when triggered. It first checks a
 * cooldown set by Eat, open menus, active dialog, allowed setups and an inventory lock. The text
 * joins the localized target name, an optional prefix and the description from the targeting item.
 * ChangeDescriptionToUsed swaps in the used description and shows it regardless of the selected
 * item.
 */
using UnityEngine;
using UnityEngine.UI;



[RequireComponent(typeof(SavingInstance_UsedTargetState))]
public class Trigger_Inspect : MonoBehaviour {
	
	public bool used = false;
	public bool itemused = false;

	public GameObject[] allowedSetups;

	[LocalizationField]
	public string prefixLine = string.Empty;

	float _canTrigger = -1.0f;
	
	public void Eat()
	{
		// Blocks OnTrigger for one second from now.
		_canTrigger = Time.time + 1.0f;
	}

	void Start()
	{
		TriggerMgr tm = GetComponent<TriggerMgr>();
		if (tm) {
		  // Has the manager call with a 0.05 second delay.
		  tm.useDelayedTriggering = true;
		  tm.delayedCallingDuration = 0.05f;
		}
	}

	/// <summary>
	/// Looked up on every access: the external item wins, then children, then parents.
	/// </summary>
	public TargetingItem TargItem
	{
		get {
			if (externalTargetingItem) {
				return externalTargetingItem;
			}

			TargetingItem item = GetComponentInChildren<TargetingItem>();
			if (item == null)	{
				item = GetComponentInParent<TargetingItem>();
			}

			return item;
		}
	}

	public TargetingItem externalTargetingItem = null;

	bool CheckIfAllowedInCurrentSetup()
	{
		// An empty list, or a scene without a configurator, allows every setup.
		if (allowedSetups.Length == 0) {
			return true;
		}

		SetupActivation_Configurator setup = GameObject.FindObjectOfType<SetupActivation_Configurator>();
		if (!setup) {
			return true;
		}

		for (int i = 0; i < allowedSetups.Length; i++) {
			if (allowedSetups[i] == setup.gameObject) {
				return true;
			}
		}

		return false;
	}

	public void OnTrigger()
	{
		if (Time.time < _canTrigger) {
			return;
		}

		if (MenuStacking.GetInstance().IsMenuOpen()) {
			return;
		}

		if (DialogMgr.GetInstance().IsActiveOrJustSkipped) {
			return;
		}

		if (!CheckIfAllowedInCurrentSetup()) {
			return;
		}

		if (Inventory.GetInstance() && Inventory.GetInstance().InventoryLocked > Time.time) {
			return;
		}

		// Unless already used, text shows only with the inventory menu closed and no selected
		// item, or one whose type name differs from the target's NoUseItem.
		if (itemused || (!Inventory.GetInstance().IsMenuOpen() && (Inventory.GetInstance().GetSelectedItem() == null || Inventory.GetInstance().GetSelectedItem().GetType().ToString() != TargItem.NoUseItem))) {		
			// Empty prefix or description keys are skipped rather than localized.
			string line = LocalizationSys.GetWithKey(TargItem.targetName) + "\n\n" + (prefixLine.Length > 0 ? LocalizationSys.GetWithKey(prefixLine) : string.Empty) + (TargItem.targetDescription.Length > 0 ? LocalizationSys.GetWithKey(TargItem.targetDescription) : string.Empty);

			MessageMgr.GetInstance().AddMessage(
				new MessageMgr.Message(line, MessageMgr.MessageType.Fullscreen, Color.white, 5.0f, false, false, false)
				);

			// Turns on the fullscreen host's image so the message has a visible backdrop.
			MessageMgr.GetInstance().msgHostFullscreen.GetComponent<Image>().enabled = true;
		}
	}

	public void ChangeDescriptionToUsed()
	{
		itemused = true;
		// Overwrites the targeting item's description, so the change persists for later
		// inspections.
		TargItem.targetDescription = TargItem.usedDescription;
	}
}
