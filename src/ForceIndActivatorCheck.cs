/*
 * Makes the sibling IndependentActivator check its activation status again on every frame.
 */
using UnityEngine;

public class ForceIndActivatorCheck : MonoBehaviour 
{
	IndependentActivator indact;
	void Start () 
	{
		indact = GetComponent<IndependentActivator>();
	}
	
	void Update () 
	{
		indact.CheckActivationStatus();
	}
}
