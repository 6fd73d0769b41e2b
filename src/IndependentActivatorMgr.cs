/*
 * Registers itself as the shared instance and clears it only if it is still the registered one.
 * After each SavingManager load, it tells every IndependentActivator nested exactly three levels
 * below it to check its status, passing the name of the top-level child it sits under.
 */
using UnityEngine;

public class IndependentActivatorMgr : MonoBehaviour {
	
	// Use this for initialization
	void  Awake (){
		instance = this;
	}
	static IndependentActivatorMgr instance;
	public static IndependentActivatorMgr GetInstance(){
		
		return instance;
	}
	protected virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
	void  Start (){

		if (SavingManager.GetInstance()){
			SavingManager.GetInstance().OnLoaded += delegate {
				// Invoke finds the method by its string name, so renaming RefreshItemStates
				// silently stops this call.
				Invoke ("RefreshItemStates", 0.01f);
			};
			
		}
	}
	public void RefreshItemStates(){
		// Loop over Section Objects
		for (int i=0;i<transform.childCount;i++){
			for (int x=0;x<transform.GetChild (i).childCount;x++){
				for (int a=0;a<transform.GetChild (i).GetChild (x).childCount;a++){

					
					IndependentActivator activator = transform.GetChild (i).GetChild (x).GetChild (a).GetComponent <IndependentActivator>();
					if (activator){
						activator.CheckActivationStatus( transform.GetChild(i).name);
					}
				}
			}
		}
	}
}
