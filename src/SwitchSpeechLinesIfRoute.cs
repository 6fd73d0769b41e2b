/*
 * Once target's waypoint container equals requiredRoute, replaces its BumpSpeak "normal" topic
 * with resultSpeech, then deactivates this GameObject, which stops further checks.
 */
using UnityEngine;

public class SwitchSpeechLinesIfRoute : MonoBehaviour
{
	public Route target;
	public WaypointData requiredRoute;
	[LocalizationField]
	public string[] resultSpeech;
	
	public SwitchSpeechLinesIfRoute ()
	{
	}
	
	void Update()
	{
		if (this.target.waypointsContainer == this.requiredRoute)
		{
			this.target.GetComponent<BumpSpeak>().ReplaceTopic("normal", this.resultSpeech, false, -1);
			gameObject.SetActive(false);
		}
	}
}
