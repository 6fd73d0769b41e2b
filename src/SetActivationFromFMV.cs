/*
 * Each frame sets target active or inactive according to whether MenuStacking reports the FMV menu
 * open.
 */
using UnityEngine;

public class SetActivationFromFMV : MonoBehaviour
{
	public GameObject target;
	public bool activeWhenDisabled = true;
	
	public SetActivationFromFMV ()
	{
	}
	
	void Update()
	{
		if (target)
		{
			bool active = MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV);
			// With activeWhenDisabled, the result is inverted, so target shows only while no FMV
			// is open, including when MenuStacking is absent.
			if (activeWhenDisabled)
			{
				active = !active;
			}
			target.SetActive(active);
		}
	}
}
