/*
 * Destroys itself when triggered. If a Movement object touches it, it first sets the game-over
 * flag and switches the player avatar to its death animation; the flag blocks repeat hits.
 */
using UnityEngine;

public class LuciusKiller : MonoBehaviour 
{	
	void KillThis()
	{
		if(gameObject)
		{
			Destroy(gameObject);
		}	
	}

	public void OnTrigger()
	{
		KillThis();
	}
			
	void OnTriggerEnter2D(Collider2D other)
	{
		if(GameOverMgr.GetInstance()
			&& other.GetComponent<Movement>()
			&& !GameOverMgr.GetInstance().gameOverTriggered)
		{
			Debug.Log("Hit by killer");
			GameOverMgr.GetInstance().gameOverTriggered = true;
			Movement.GetInstance().GetComponent<avatarAnimationMgr>().overrideAnimation = "death";
			KillThis();
		}
	}
}
