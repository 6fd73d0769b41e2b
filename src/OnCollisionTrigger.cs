/*
 * Fires this object's triggers when a collider on the SpecialObject layer enters it. If once is
 * set, this happens only the first time. It can then deactivate or destroy itself.
 */
using UnityEngine;

public class OnCollisionTrigger : MonoBehaviour
{
	public bool DisableMeToo;
	
	public bool DestroyMe;
	
	public LayerMask layer;
	
	bool triggered;
	
	
	public bool once;
	
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("SpecialObject"))
		{
			if (!enabled) return;
			
			if (!triggered || !once)
			{
				triggered = true;
				
				gameObject.FireTrigger();
				
				if (DisableMeToo) gameObject.SetActive(false);
				if (DestroyMe) Destroy(gameObject);
			}
		}
    }
}
