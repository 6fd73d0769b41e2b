/*
 * Removes this object on the first frame the menu stack reports the FMV menu as open.
 */
using UnityEngine;

public class DestroyWhenMovieIsPlaying : MonoBehaviour 
{
	
	
	void Update () 
	{
		if(MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.FMV))
		{
			Destroy(gameObject);
		}
	}
}
