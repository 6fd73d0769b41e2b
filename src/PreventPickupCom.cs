/*
 * Reports when a visible enemy stands inside an item-use area, and can arm that enemy's dialog
 * with a localized abort line.
 */
using UnityEngine;

public class PreventPickupCom : MonoBehaviour
{
	public ItemUseArea area;
	public Route enemy;
	
	[LocalizationField]
	public string abortLine;
	
	public bool NeedsAbort()
	{
		if (enemy && enemy.GetVisible() && area.CheckInside(enemy.transform.position))
			return true;
		return false;
	}
	
	public void TriggerSpeech()
	{
		if (enemy)
		{
			DialogOverTime dot = enemy.GetComponent<DialogOverTime>();
			if (dot)
			{
				dot.Arm(abortLine, true);
			}
		}
	}
}
