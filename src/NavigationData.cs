/*
 * Holds world-space navigation points and draws each one as a small cyan sphere in the editor.
 */
using UnityEngine;

public class NavigationData : MonoBehaviour 
{
	public Vector3[] points;

	void OnDrawGizmos () 
	{
		Gizmos.color = Color.cyan;
		for(int i = 0; i < points.Length; i++)
		{
			Gizmos.DrawSphere(points[i], 0.1F);
		}
	}
}
