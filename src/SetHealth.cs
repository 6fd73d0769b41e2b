/*
 * When triggered, sets HealthBarSys health to the configured value, or to maxHealth when health is
 * zero or negative.
 */
using UnityEngine;

public class SetHealth : MonoBehaviour
{
	public float health = -1f;
	
	public SetHealth ()
	{
	}
	
	public void OnTrigger()
	{
		float newHealth = (health > 0f) ? health : HealthBarSys.GetInstance().maxHealth;
		// A value above the maximum raises maxHealth first, e.g. health 150 with max 100 sets both
		// to 150.
		if (newHealth > HealthBarSys.GetInstance().maxHealth)
		{
			HealthBarSys.GetInstance().maxHealth = newHealth;
		}
		HealthBarSys.GetInstance().Health = newHealth;
	}
}
