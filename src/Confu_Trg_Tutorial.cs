/*
 * Memory-erase target that starts alerting with an alert icon. One Confusion use switches it off:
 * it fires OnTrigger on fireTriggerOnInteract and removes the icon. OnTrigger re-arms it only
 * while the object is active in the hierarchy, and it runs at Start and after every save load.
 */
using UnityEngine;

public class Confu_Trg_Tutorial : Confusion_Trg_Base {
	
	GameObject _alertInd;
	
	bool _running;
	public Texture2D alertIndicator;
	
	public GameObject fireTriggerOnInteract;
	
	void Start() {
		_running = true;
		if(!_alertInd) {
			_alertInd = hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.AlertIndicator);
		}
		
		OnTrigger();

		if(SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded += OnTrigger;
		}
	}
	
	public void OnTrigger() {
		if(!gameObject.activeInHierarchy) return;

		_running = true;
		if(!_alertInd) {
			_alertInd = hudIconSpawner.GetInstance().Spawn(transform, hudIconSpawner.SpawnType.AlertIndicator);
		}
	}
	
	public override void Interact(Confusion master) {
		if(!_running) return;
		
		_running = false;
		
		if(fireTriggerOnInteract) {
			TriggerHandler.FireTrigger(fireTriggerOnInteract, "OnTrigger");
		}
		
		if(_alertInd) {
			Destroy(_alertInd);
		}
	}
}
