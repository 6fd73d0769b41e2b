/*
 * Shared base for player powers. It covers mana checks and costs against PowerMgr, input gating by
 * open menus and fullscreen messages, target lookup through TargetingMgr, and a short-lived
 * powerActive flag. DispatchPowerUseEvent raises OnPowerUse and stamps the time that IsPowerUsed
 * reads. A pending-blink counter feeds the HUD icon.
 */
using UnityEngine;

public class Power_Base : MonoBehaviour {
	
	public delegate void OnPowerUseDelegate ();
	
	public event OnPowerUseDelegate OnPowerUse;
		
	private bool _powerActive;

	public bool powerActive{
		get{
			return _powerActive;
		}
		protected set{
			_powerActive = value;
			
			// Setting true schedules cancelActivation 0.2 s ahead unless one is already pending,
			// so repeated sets do not extend the window; e.g. sets at t=1.0 and 1.1 still clear at
			// 1.2.
			if(_powerActive && !IsInvoking("cancelActivation")){
				Invoke("cancelActivation", 0.2f);
			}
		}
	}
	
	/// <summary>
	/// Can be used to determine whenever this power can be re-casted.
	/// </summary>
	/// <returns><c>true</c>, if usable to target, <c>false</c> otherwise.</returns>
	public virtual bool IsPowerUsableToTarget(){
		return true;
	}
	
	private int _pendingBlinks;
	protected void AddPendingBlink(int c = 1){
		
		// Any negative count resets pending blinks to zero instead of subtracting.
		if(c < 0){
			_pendingBlinks = 0;
		}else{
			_pendingBlinks += c;
		}
	}
	
	public bool PoolPendingBlink(){
		
		// Each true return consumes one blink; AddPendingBlink(3) gives three trues, then false.
		if(_pendingBlinks > 0){
			
			_pendingBlinks--;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Negative infinity keeps IsPowerUsed false until the first dispatch.
	/// </summary>
	float _powerUsed = float.NegativeInfinity;

	public void ClearPowerUse(){
		_powerUsed = float.NegativeInfinity;
	}

	protected virtual void DispatchPowerUseEvent(){
		
		if(OnPowerUse != null){			
			OnPowerUse();
		}

		_powerUsed = Time.time;
	}

	public bool IsPowerUsed(){
		// True for 0.5 s after the last dispatch; e.g. a dispatch at 10.0 counts until just before
		// 10.5.
		return Time.time < (_powerUsed + 0.5f);
	}
	
	void OnDestroy(){
		OnPowerUse = null;
	}
	
	void cancelActivation(){
		_powerActive = false;
	}

	protected bool CheckForCrosses()
	{
		Trigger_RotateCross[] objects = GameObject.FindObjectsOfType(typeof(Trigger_RotateCross)) as Trigger_RotateCross[] ;
		
		for(int i=0; i<objects.Length; i++)
		{
			// Only upright crosses within minDistanceFromCross (5 units) of this object count.
			if(objects[i].isUpright)
			if((transform.position - objects[i].transform.position).magnitude <= minDistanceFromCross)
			return true;
		}
		return false;
	}
	
	protected bool DoManaCost()
	{
		// Needs PowerMgr to exist, unlike HasEnoughMana. Mana is deducted only when it covers
		// requiredPower in full.
		if(PowerMgr.GetInstance().mana < requiredPower){
			return false;
		}
		PowerMgr.GetInstance().mana -= requiredPower;
		return true;
	}
	
	public bool HasEnoughMana(){
		if (!PowerMgr.GetInstance ())
			return false;

		return PowerMgr.GetInstance ().mana >= requiredPower;
	}
	
	public bool allowed = true;
	public float requiredPower = 50;
	float minDistanceFromCross = 5;
	
	public virtual bool IsAvailableInChapter(){
		
		return allowed;
	}
	
	protected bool GetIsAllowed(){
		
		// Any of these four menus being open blocks the power.
		if (MenuStacking.GetInstance ().IsMenuOpen (MenuStacking.MenuMask.FMV | MenuStacking.MenuMask.MainMenu | MenuStacking.MenuMask.Journal | MenuStacking.MenuMask.Inventory))
			return false;
		
		if (MessageMgr.GetInstance ().msgHostFullscreen.gameObject.activeSelf)
			return false;
		
		// allowed gates input here and also drives IsAvailableInChapter.
		if (!allowed)
			return false;

		return true;
	}

	protected T GetFromTargeting<T>() where T : MonoBehaviour
	{
		if (!TargetingMgr.GetInstance()) {
			return null;
		}

		GameObject m = TargetingMgr.GetInstance().GetCurrentTarget();
		if(m)
			return m.GetComponent<T>();

		return null;
	}

	protected GameObject GetFromTargeting()
	{
		if (!TargetingMgr.GetInstance ()) {
			return null;
		}

		return TargetingMgr.GetInstance().GetCurrentTarget();
	}
	
	protected T GetClosest<T>() where T : MonoBehaviour{
		
		T[] all = GameObject.FindObjectsOfType<T>();
		
		float minD = Mathf.Infinity;
		
		int mindI = -1;
		
		for(int i=0; i<all.Length; i++){
				
				
			// Objects with a disabled Collider2D are skipped; objects without any Collider2D still
			// count.
			if(all[i].gameObject.GetComponent<Collider2D>() && !all[i].gameObject.GetComponent<Collider2D>().enabled){
				continue;
			}
				
			float d = (transform.position - all[i].transform.position).magnitude;
				
			// Strict less-than keeps the first of equally distant objects; returns null when none
			// qualify.
			if(d < minD){
					
				minD = d;
				mindI = i;
			}
		}
		
		if(mindI >= 0){
			return all[mindI];
		}
		
		return null;
	}
}
