using UnityEngine;

public class ForceCrossOrientation : MonoBehaviour {

	public Trigger_RotateCross crossObject;
	public bool targetIsUpright = true;

	// Update is called once per frame
	void Update () 
	{
		if(crossObject)
		{
			// Applied every frame, so any other change to the cross is overridden.
			crossObject.SetUpright(targetIsUpright);
		}
	}
}
