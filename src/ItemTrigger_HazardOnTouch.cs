/*
 * When triggered, looks for an active enemy on the required floor inside hazardArea and primes
 * that enemy's delayed alert.
 */
using UnityEngine;

public class ItemTrigger_HazardOnTouch : MonoBehaviour
{
	public ItemUseArea hazardArea;

	public Transform[] enemies;
	
	public GameObject requiredFloorForEnemies;

	public void OnTrigger()
	{
		ManualTriggerCheck();
	}
	
	public bool ManualTriggerCheck()
	{
		for (int i = 0; i < enemies.Length; i ++)
		{
			if (!enemies[i].gameObject.activeInHierarchy) continue;
			// When requiredFloorForEnemies is set, each active enemy needs a Route component.
			if (requiredFloorForEnemies != null && requiredFloorForEnemies != enemies[i].GetComponent<Route>().currentFloor) continue;
			
			if (this.hazardArea.CheckInside(this.enemies[i].position))
			{
				Confu_Trg_DelayedAlert delayedAlert = this.enemies[i].GetComponent<Confu_Trg_DelayedAlert>();
				if (delayedAlert)
				{
					delayedAlert.PrimeAlert(null);
				}
				else
				{
					Debug.LogWarning(this.enemies[i] + " needs [Confu_Trg_DelayedAlert]");
				}
				
				// Only the first enemy found inside is alerted; the remaining enemies are not
				// checked.
				return true;
			}
		}
		
		return false;
	}
}
