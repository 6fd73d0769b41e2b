using UnityEngine;

public class Trigger_EnableObject : MonoBehaviour 
{
	public string componentName = "Animation";

	// Use this for initialization
	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void OnTrigger ()
	{
		// Assumes the named component exists and is a Behaviour.
		Behaviour behaviour = GetComponent(componentName) as Behaviour;
		behaviour.enabled = true;
		
	}
}
