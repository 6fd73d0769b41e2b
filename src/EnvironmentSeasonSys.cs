/*
 * Keeps its game object active only while the requested season equals this object's own season.
 */
using UnityEngine;

public class EnvironmentSeasonSys : MonoBehaviour {
	public enum Season {Normal = 0, Winter = 1, Hell = 2};

	public Season objectSeason = EnvironmentSeasonSys.Season.Normal;
	
	public void SetSeason(Season s) {
		gameObject.SetActive(s == objectSeason);
	}
}
