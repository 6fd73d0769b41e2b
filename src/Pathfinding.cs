/*
 * Picks the next point an agent should move to on its way to a target. It uses the points in
 * navPointContainer and 2D casts against navLayer as visibility tests. Simple mode only detours to
 * a visible point when the straight route is blocked. Pathfinding mode builds a visibility graph
 * over the points once, searches it, and then hands out the path's points one by one while the
 * target stays within one unit of the planned destination. Loading a save clears both the graph
 * and the plan.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinding : MonoBehaviour 
{
	public LayerMask navLayer;

	public NavigationData navPointContainer;
	
	public NavigationType navType;
	public enum NavigationType
	{
		Simple,
		Pathfinding
	}
	private Vector3 lastNavTargetPos;
	
	// pathfinding variables
	bool pf_inited = false;
	List<List<int>> pf_connections = new List<List<int>>();
	Vector3 pf_dest;
	List<Vector3> pf_path = new List<Vector3>();
	int pf_current = 0;
	
	public float naviRCsize = 0.1F;
	public bool gizmo_graph = true;
	public bool gizmo_points = true;
	public bool gizmo_path = true;
	public bool gizmo_current = true;
	
	// Use this for initialization
	void Start () 
	{
		if(!navPointContainer) {
			Debug.LogWarning("No NavigationData attached. The navigation can't work.");
		}
		
		if(SavingManager.GetInstance()) {
			SavingManager.GetInstance().OnLoaded += ClearPathfinding;
		}
	}
	
	public Vector3 NavigateTowards(Vector3 pos)
	{
		if(!navPointContainer)
		{
			lastNavTargetPos = pos;
			return pos;
		}
		
		switch(navType)
		{
		case NavigationType.Simple:
			lastNavTargetPos = NavigateTowards_Simple(pos); return lastNavTargetPos;
		case NavigationType.Pathfinding:
			lastNavTargetPos = NavigateTowards_Pathfinding(pos); return lastNavTargetPos;
		}
		Debug.Log("Couldn't pick navigation system");
		lastNavTargetPos = transform.position;
		return transform.position;
	}
	
	void ClearPathfinding()
	{
		pf_inited = false;
		pf_connections.Clear();
		pf_path.Clear();
		pf_current = 0;
		// Moving the stored destination 100 units up puts the next request at least one unit away
		// from it, which forces a fresh plan.
		pf_dest += Vector3.up*100;
	}
	
	/// <summary>
	/// Returns true when the way is blocked. A negative size means naviRCsize, and zero means a
	/// plain line cast. Otherwise the circle cast is shortened by its radius, so the swept circle
	/// stops with its edge at the end point.
	/// </summary>
	bool Navi_RC(Vector3 start, Vector3 end, float size = 0F)
	{
		if(size < 0)
			size = naviRCsize;
		if(size == 0) {
			return Physics2D.Linecast(start, end, navLayer);
		} else {
			Vector3 dir = end-start;
			return Physics2D.CircleCast(start, size, dir.normalized, (dir.magnitude - size), navLayer);
		}
	}
	
	public Vector3 NavigateTowards_Pathfinding(Vector3 pos)
	{
		// The graph is built on first use. Point j is listed for point i when a circle cast from i
		// to j hits nothing, so n points cost n*(n-1) casts.
		if(!pf_inited)
		{
			for(int i = 0; i < navPointContainer.points.Length; i++) {
				List<int> c = new List<int>();
				for(int j = 0; j < navPointContainer.points.Length; j++) {
					if(i == j)
						continue;
						
					if(!Navi_RC(navPointContainer.points[i],navPointContainer.points[j], naviRCsize)) {
						c.Add(j);
					}
				}
				pf_connections.Add(c);
			}
			pf_inited = true;
		}
		
		// When the destination is the same within one unit, the stored path is followed, moving to
		// the next waypoint once the agent is within 0.5 of the current one.
		if((pos - pf_dest).magnitude < 1F && pf_path != null)
		{
			if(pf_current < pf_path.Count)	// do path stuff
			{
				if((transform.position - pf_path[pf_current]).magnitude < 0.5F) {
					pf_current++;
				}
				if (pf_current < pf_path.Count) {
					return pf_path[pf_current];
				} else {
					return pf_dest;
				}
			} else {
				// Once the path is used up, the agent goes straight to pos when it is visible;
				// otherwise it heads for the stored destination.
				if(Navi_RC(transform.position, pos, naviRCsize)) {
					return pf_dest;
				} else {
					return pos;
				}
			}
		}
		
		pf_dest = pos;
		
		pf_current = 0;
		
		// The start is the nearest navigation point the agent can see; if none is visible, the
		// nearest one by distance is used.
		int startIndex = -1;
		float startDist = float.PositiveInfinity;
		for(int i = 0; i < navPointContainer.points.Length; i++)
		{
			if(Navi_RC(transform.position, navPointContainer.points[i], naviRCsize))
				continue;
			
			float d = (transform.position - navPointContainer.points[i]).magnitude;
			if(d < startDist) {
				startDist = d;
				startIndex = i;
			}
		}
		
		if(startIndex < 0)	// couldn't find a point around.
		{
			Debug.Log("Attempting to get nearest starting point without linecasting.");
			startDist = float.PositiveInfinity;
			for(int i = 0; i < navPointContainer.points.Length; i++)
			{
				float d = (transform.position - navPointContainer.points[i]).magnitude;
				if(d < startDist) {
					startDist = d;
					startIndex = i;
				}
			}
		}
		
		if(startIndex >= 0)
		{
			// known holds each point's best distance so far, with -1 meaning not reached;
			// knownconnection holds the point it was reached from.
			float[] known = new float[navPointContainer.points.Length];
			int[] knownconnection = new int[known.Length];
			for(int i = 0; i < known.Length; i++) {
				known[i] = -1;
			}
			known[startIndex] = (transform.position - navPointContainer.points[startIndex]).magnitude;
			
			List<int> queue = new List<int>();
			queue.Add(startIndex);
			
			// Queue-based relaxation: a point is queued again whenever a shorter distance to it is
			// found. The first dequeued point that can see pos ends the search, so the route
			// follows queue order and is not guaranteed to be the shortest. At most 1000
			// iterations run.
			for(int it = 1000; queue.Count > 0 && it > 0 && pf_connections.Count > 0; it--)
			{
				if(!Navi_RC(navPointContainer.points[queue[0]], pos, naviRCsize))
				{
					List<int> constructPath = new List<int>();
					int c = queue[0];
					// Walks back through knownconnection to the start. For example, start 2, with
					// 4 reached from 2 and 5 reached from 4, gives constructPath [5,4] and a path
					// through points 2, 4, 5. The walk stops after 100 steps.
					for(int c_i = 100; c != startIndex && c_i > 0; c_i--)
					{
						constructPath.Add(c);
						c = knownconnection[c];
					}
					
					pf_path.Clear();
					pf_path.Add(navPointContainer.points[startIndex]);
					for(int i = constructPath.Count-1; i >= 0; i--)
					{
						pf_path.Add(navPointContainer.points[constructPath[i]]);
					}
					
					pf_current = 0;
					return pf_path[pf_current];
				}
				
				for(int i = 0; i < pf_connections[queue[0]].Count; i++)
				{
					float bonusdist = (navPointContainer.points[queue[0]] - navPointContainer.points[pf_connections[queue[0]][i]]).magnitude;
					
					bonusdist += known[queue[0]];
					
					if(known[pf_connections[queue[0]][i]] < 0 || known[pf_connections[queue[0]][i]] > bonusdist) {
						known[pf_connections[queue[0]][i]] = bonusdist;
						knownconnection[pf_connections[queue[0]][i]] = queue[0];
						queue.Add(pf_connections[queue[0]][i]);
					}
				}
				
				queue.RemoveAt(0);
			}
		}
		else	// couldn't find a starting point.
		{
			Debug.Log("Couldn't find a starting point for the pathfinding.");
			
			return transform.position;
		}
		
		// With no route found, returns the current position, so the agent stands still; the
		// destination is moved off, as in ClearPathfinding, so the next request plans again.
		pf_dest += Vector3.up*100;
		return transform.position;
	}
	
	/// <summary>
	/// When a 0.1-radius circle cast to pos is clear, pos is returned. Otherwise, among the points
	/// visible from the agent, it prefers the nearest one that also sees pos, then the nearest
	/// visible one. With no visible point, it returns pos.
	/// </summary>
	public Vector3 NavigateTowards_Simple(Vector3 pos)
	{
		Vector3 dir = pos - transform.position;
		if(Physics2D.CircleCast(transform.position, 0.1F, dir, dir.magnitude, navLayer))
		{
			List<Vector3> confirmed = new List<Vector3>();
			for(int i = 0; i < navPointContainer.points.Length; i++)
			{
				if(!Physics2D.Linecast(navPointContainer.points[i], transform.position, navLayer)) {
					confirmed.Add(navPointContainer.points[i]);
				}
			}
			
			if(confirmed.Count == 1)
			{
				return confirmed[0];
			}
			else if(confirmed.Count > 1)
			{
				float csaf = float.PositiveInfinity;
				Vector3 csa = pos;
				
				float csbf = float.PositiveInfinity;
				Vector3 csb = pos;
				
				for(int i = 0; i < confirmed.Count; i++)
				{
					float sdist = (transform.position - confirmed[i]).magnitude;
					if(!Physics2D.Linecast(confirmed[i], pos, navLayer))
					{
						if(sdist < csaf) {
							csaf = sdist;
							csa = confirmed[i];
						}
					}
					else
					{
						if(sdist < csbf) {
							csbf = sdist;
							csb = confirmed[i];
						}
					}
				}
				
				// csa keeps its starting value pos only when no visible point could see pos.
				if(csa == pos) {	// means no csa point was ever found.
					return csb;
				} else {
					return csa;
				}
			}
			else
			{
				return pos;
			}
		}
		else
		{
			return pos;
		}
	}
	
	void OnDrawGizmosSelected()
	{
		
		if(gizmo_points) {
			for(int i = 0; i < navPointContainer.points.Length; i++) 
			{
				Gizmos.color = Color.cyan;
				Gizmos.DrawSphere(navPointContainer.points[i], 0.1F);
			}
		}
		
		if(pf_path != null)
		{
			if(gizmo_graph)
			{
				Gizmos.color = Color.blue;
				for(int i = 0; i < pf_connections.Count; i++)
				{
					for(int j = 0; j < pf_connections[i].Count; j++)
					{
						Gizmos.DrawLine(navPointContainer.points[i] + (Vector3.up * 0F), navPointContainer.points[pf_connections[i][j]] + (Vector3.up * 0F));
					}
				}
			}
			
			if(gizmo_path)
			{
				Gizmos.color = Color.red;
				for(int i = 0; i < pf_path.Count-1; i++)
				{
					Gizmos.DrawLine(pf_path[i] + (Vector3.up * 0F), pf_path[i+1] + (Vector3.up * 0F));
				}
			}
		
			if(gizmo_current)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine(transform.position, lastNavTargetPos);
			}
		}
	}
}
