/*
 * Each time it is enabled, activates day1 on the first day and day2 otherwise, so exactly one is
 * active.
 */
using UnityEngine;

public class ch5_ObjectSwap : MonoBehaviour {
	public GameObject day1;
	public GameObject day2;
	public bool isFirstDay = true;

	bool IsFirstDay(){
		return isFirstDay;
	}


	public void OnEnable(){
		day1.SetActive (IsFirstDay ());
		day2.SetActive (!day1.activeSelf);
	}
}
