/*
 * Each frame sets the sprite's sorting order by comparing its offset height with the player's
 * height.
 */
using UnityEngine;

public class SetPlayerRelativeDrawDepth : MonoBehaviour
{
	private SpriteRenderer sren;
	public float yOffset = -0.3f;
	
	public SetPlayerRelativeDrawDepth ()
	{
	}
	
	void Start()
	{
		sren = GetComponent<SpriteRenderer>();
	}
	
	void Update()
	{
		// E.g. y 2 with offset -0.3 gives 1.7: a player at 1.5 yields order -1, a player at 2
		// yields order 1.
		this.sren.sortingOrder = ((base.transform.position.y + yOffset >= Movement.GetInstance().transform.position.y)? -1 : 1);
	}
}
