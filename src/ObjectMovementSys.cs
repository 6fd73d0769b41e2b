using UnityEngine;

//this is for moving objects, npcs
public class ObjectMovementSys : MonoBehaviour
{
	/// <summary>
	/// Straight fixes the direction in Start, so a moving target is not tracked.
	/// </summary>
	public enum MovemenType
	{
		Follow, //will follow target indefinately
		Straight //will try to pick a straight dir to target upon start (useful for launching projectiles)
	}
	
	public MovemenType m_type;
	public float speed = 5f;
	public Transform target;
	public GameObject proximityTriggerObj; //fires when target is reached
	public bool allowDuringMenus;
	private Vector3 dir = Vector3.zero;
	
	/// <summary>
	/// Straight mode requires target at Start; only Update checks it for null.
	/// </summary>
	void Start()
	{
		if (m_type == MovemenType.Straight)
		{
			//pick a direction and stick with it
			dir = target.position - transform.position;
		}
	}
	
	void Update ()
	{
		if (!target)
			return;
		
		if (!allowDuringMenus && MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen())
			return;
		
		if (m_type == MovemenType.Follow)
			dir = target.position - transform.position;
		
		// In Straight mode dir never shrinks, so the trigger can fire only if it started within
		// 0.5 units.
		if (dir.magnitude < 0.5f)
		{
			//arrived at target
			if (proximityTriggerObj)
			{
				// Fires every frame while within range.
				TriggerHandler.FireTrigger(proximityTriggerObj, "OnTrigger", true, true);
				
				//await further triggers
			}
		}
		else
		{
			//move toward
			transform.Translate(dir.normalized * speed * Time.deltaTime);
		}
	}
}
