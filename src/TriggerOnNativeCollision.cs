/*
 * When target's collider physically hits this one, fires triggers on targetForTrigger or else on
 * this object, with a 0.5 second cooldown. target defaults to the Movement object's collider.
 */
using UnityEngine;

public class TriggerOnNativeCollision : MonoBehaviour {
	
	public Collider2D target; // = the player
	public GameObject targetForTrigger = null;
	float allowedTime;
	
	void OnCollisionEnter2D(Collision2D c)
	{
		if (Time.time < allowedTime)
		{
			return;
		}
		
		if (!target && Movement.GetInstance())
		{
			target = Movement.GetInstance().GetComponent<Collider2D>();
		}
		if (!target) return;
		
		if(c.collider == target)
		{
			if (targetForTrigger)
			{
				targetForTrigger.FireTrigger();
			}
			else
			{
				gameObject.FireTrigger();
			}
			
			allowedTime = Time.time + 0.5f;
		}
    }
}
