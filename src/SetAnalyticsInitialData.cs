/*
 * At start, maps the analytics group name to a value passed to Unity Analytics' SetUserGender.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class SetAnalyticsInitialData : MonoBehaviour
{
	
	public SetAnalyticsInitialData ()
	{
	}
	
	
	
	void Start()
	{
	
		Gender gender = Gender.Unknown;
	
		// DEV maps to Female and NORMAL to Male; FINISHED and any other name leave Unknown.
		switch (AnalyticsGroupSys.GetAnalyticsGroupName())
		{
			case "DEV":
				gender = Gender.Female;
				break;
			
			case "NORMAL":
				gender = Gender.Male;
				break;
			
			case "FINISHED":
				gender = Gender.Unknown;
				break;
		}
		
		Analytics.SetUserGender(gender);
	}
	
}
