/*
 * Abstract base whose GetCurrentOffset subclasses can override; by default it returns a zero
 * offset.
 */
using UnityEngine;

public abstract class TargetOffsetter : MonoBehaviour
{
	
	protected TargetOffsetter ()
	{
	}
	
	
	
	public virtual Vector3 GetCurrentOffset()
	{
		return Vector3.zero;
	}
	
	
}
