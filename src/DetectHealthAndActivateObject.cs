/*
 * Each frame it compares HealthBarSys's health with the `health` threshold. Once health is at or
 * below it and the disabled-object gate passes, it activates the target object and behaviour,
 * fires "StartAni" and launches the sequence a single time. Start can hide the targets and hide
 * them again after each load, which also resets done.
 */
using UnityEngine;

public class DetectHealthAndActivateObject : MonoBehaviour {
	public float health;
	
	public GameObject targetObject;
	public Component targetComponent;
	public AnimationSequencerSys aniSeqSys;
	
	public bool DeactivateTargetOnStart = true;
	public bool DeactivateTargetOnLoad = true;
	public bool DeactivateSelf;
	
	bool done;
	
	float abortUntilTime;
	
	public GameObject[] requireAtLeastOneDisabled;
	
	// Use this for initialization
	void Start () {
		if (DeactivateTargetOnStart) ApplyDeactivation();
		if (DeactivateTargetOnLoad) SavingManager.GetInstance().OnLoaded += ApplyDeactivation;
		
		// Update does nothing for one second after Start and after each load begins.
		abortUntilTime = Time.time + 1.0f;
		SavingManager.GetInstance().OnStartedLoading += delegate
		{
			abortUntilTime = Time.time + 1.0f;
		};
	}
	
	void ApplyDeactivation()
	{
		if (targetObject) targetObject.SetActive(false);
		// targetComponent must be a Behaviour for this cast to succeed.
		if (targetComponent) ((Behaviour)targetComponent).enabled = false;
		done = false;
	}
	
	/// <summary>
	/// With an empty list this returns true, so the gate applies only when objects are listed.
	/// </summary>
	bool CheckCanAllowBasedOnDisabled()
	{
		for (int i = 0; i < requireAtLeastOneDisabled.Length; i ++)
		{
			// One inactive listed object is enough to allow the reveal.
			if (!requireAtLeastOneDisabled[i].activeInHierarchy) return true;
		}
		
		return requireAtLeastOneDisabled.Length == 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Time.time < abortUntilTime) return;
		
		// Example: health = 30 fires once HealthBarSys reports 30 or less. done then blocks
		// further firing until ApplyDeactivation clears it.
		if (done == false && HealthBarSys.GetInstance().Health <= health && CheckCanAllowBasedOnDisabled())
		{
			if (targetObject) targetObject.SetActive(true);
			if (targetComponent) ((Behaviour)targetComponent).enabled = true;
			
			Animator anim = GetComponent<Animator>();
			if (anim)
			{
				anim.SetTrigger("StartAni");
			}
			
			if (aniSeqSys) aniSeqSys.Launch();
		
			done = true;
			
			if (DeactivateSelf) gameObject.SetActive(false);
		}
	}
}
