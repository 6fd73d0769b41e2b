/*
 * Fills its Image with the mana-to-max ratio, e.g. 30 of 120 gives 0.25, and writes only when the
 * ratio changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaIndicatorIcon : MonoBehaviour {
	

	Image img;
	
	void Start () {
		img = GetComponent<Image>();
	}
	
	float curFill;
	void Update () {
		if(PowerMgr.GetInstance()) {
			var p = PowerMgr.GetInstance().mana / PowerMgr.GetInstance().maxMana;
			if(p != curFill) {
				img.fillAmount = p;
				curFill = p;
			}
		}
	}
}
