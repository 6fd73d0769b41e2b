/*
 * Moves in a straight line at speed 1 toward where the target was on the first frame a target is
 * set, and destroys itself after timer seconds. The direction is taken only once, so the
 * projectile does not follow a moving target.
 */
using UnityEngine;

public class NoteProjectileMovement : MonoBehaviour 
{
	public Transform target;
	private float speed = 1;
	
	public Vector3 direction = Vector3.zero;
	public float ripple;
	
	public float timer = 5;
	
	public GameObject proximityTriggerObj;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(target == null)
			return;
		if(direction == Vector3.zero) {
			direction = target.transform.position - transform.position;
		}
		
		transform.Translate(direction.normalized * speed * Time.deltaTime);
		timer -= Time.deltaTime;
		
		if(timer < 0){
			Destroy(gameObject);
		}
	}
}
