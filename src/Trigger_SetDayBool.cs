using UnityEngine;

/// <summary>
/// Used in chapters 5 only to sets ch5_SwapObject's first day bool.
/// </summary>
public class Trigger_SetDayBool : MonoBehaviour {
	public bool isFirstDay = true;
	
	public void OnTrigger() {
		// FindObjectsOfTypeAll includes inactive objects, so hidden swaps are updated too.
		ch5_ObjectSwap[] swaps = Resources.FindObjectsOfTypeAll<ch5_ObjectSwap>();
		
		for (int i=0; i<swaps.Length; ++i) {
			swaps[i].isFirstDay = isFirstDay;
		}
	}
}
