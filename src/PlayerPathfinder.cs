/*
 * Builds a grid graph over the combined area of all active ActivationTrigger rooms. Each node is
 * marked accessible when it lies in a room and clear of obstacle colliders, and is linked to the
 * accessible nodes among its eight surrounding cells. GenerateNodes must run before queries; until
 * then the graph is empty and EasyGenPath returns an empty list. EasyGenPath snaps start and end
 * to nearby accessible nodes and runs an A* search in GeneratePath with an optional per-node cost.
 * It then removes corners that a physics cast shows can be skipped and returns world positions for
 * Movement to walk.
 */
using System;
using System.Collections.Generic;

using Priority_Queue;

using UnityEngine;

public class PlayerPathfinder : MonoBehaviour
{
    private static PlayerPathfinder instance;

    #region Generation settings

    public bool graphGenerationMsg = false;
    public bool pathGenerationMsg = false;

    /// <summary>
    /// GenerateNodes sets the width, height and origin. Nodes are stored row by row, so index = y ×
    /// width + x.
    /// </summary>
    private int nodeGraphWidth;
    private int nodeGraphHeight;
    private Vector2 gridStartPos;

    public float nodeSize = 0.5f;
    public float colliderAvoindanceRadius = 0.05f;

    /// <summary>
    /// Mask value 1 selects only layer 0.
    /// </summary>
    public LayerMask pathfindingObstacles = (LayerMask)1;

    #endregion

    #region Filtering settings

    public bool filterPathCorners = true;
    public float filteringRadius = 0.1f;

    public enum FilteringMode { v1, v2 }
    public FilteringMode routeFiltering = FilteringMode.v2;

    #endregion

    private void Awake()
    {
        PlayerPathfinder.instance = this;
    }

    public static PlayerPathfinder GetInstance()
    {
        // Falls back to a scene search when Awake has not run yet or the instance was destroyed.
        if (PlayerPathfinder.instance == null)
        {
            PlayerPathfinder.instance = GameObject.FindObjectOfType<PlayerPathfinder>();
        }

        return PlayerPathfinder.instance;
    }

    protected virtual void OnDestroy()
    {
        if (object.Equals(PlayerPathfinder.instance, this))
        {
            PlayerPathfinder.instance = null;
        }
    }

    public class Node
    {
        /// <summary>
        /// xy holds the [x, y] grid cell. neighbors holds graph indices of accessible adjacent
        /// nodes only, and blocked nodes get such a list too.
        /// </summary>
        public int[] xy;

        public Vector2 realPosition;

        public int[] neighbors;

        public bool accessible = true;
    }

    private List<Node> nodeGraph = new List<Node>();

    public List<Node> CurrentNodeGraph
    {
        get { return this.nodeGraph; }
    }

    private Node GetNode(int x, int y)
    {
        int ind = this.GetNodeIndex(x, y);
        if (ind < 0)
        {
            return null;
        }
        if (ind >= this.nodeGraph.Count)
        {
            return null;
        }

        return this.nodeGraph[ind];
    }

    private int GetNodeIndex(int x, int y)
    {
        // Only x is range-checked. A y outside the grid gives an index below 0 or at least Count,
        // which GetNode turns into null and GenerateNodes catches as an out-of-range exception.
        if (x < 0 || x >= this.nodeGraphWidth) return -1;
        return y * this.nodeGraphWidth + x;
    }

    private int[] GetNodeXYfromIndex(int index)
    {
        int y = 0;
        // Uses repeated subtraction; for example, width 4 and index 9 give (1, 2).
        while (index >= nodeGraphWidth)
        {
            index -= nodeGraphWidth;
            y++;
        }

        return new int[] { index, y };
    }

    public int GetClosestNode(Vector2 pos)
    {
        // Rounds to the nearest grid point and clamps into the grid, so positions outside map to
        // an edge node. With nodeSize 0.5 and origin (0, 0), the point (1.3, 0.2) gives x =
        // round(2.6) = 3 and y = round(0.4) = 0. Math.Round sends halves to even, so 2.5 gives 2.
        pos = pos - this.gridStartPos;
        int gridY = (int)Math.Round((pos.y / this.nodeSize));
        int gridX = (int)Math.Round((pos.x / this.nodeSize));

        gridX = Mathf.Clamp(gridX, 0, this.nodeGraphWidth - 1);
        gridY = Mathf.Clamp(gridY, 0, this.nodeGraphHeight - 1);

        return this.GetNodeIndex(gridX, gridY);
    }

    /// <summary>
    /// For a blocked node, returns its first listed neighbour, since the lists hold only accessible
    /// nodes. With none listed, the nearest accessible node of the whole graph comes back.
    /// </summary>
    public int GetClosestTraversibleNode(Vector2 pos)
    {
        int node = this.GetClosestNode(pos);
        // An index outside the graph is returned unchanged, and GeneratePath then rejects it.
        if (node < 0 || node >= this.nodeGraph.Count)
        {
            return node;
        }

        if (!this.nodeGraph[node].accessible)
        {
            for (int i = 0; i < this.nodeGraph[node].neighbors.Length; i++)
            {
                if (this.nodeGraph[this.nodeGraph[node].neighbors[i]].accessible)
                {
                    return this.nodeGraph[node].neighbors[i];
                }
            }
            return this.GetClosestTraversibleNodeSlow(pos);
        }

        return node;
    }


    //try again with bfs
    public int GetclosestTraversibleNodeFill(Vector2 pos)
    {
        int node = this.GetClosestNode(pos);
        // An index outside the graph falls back to the full scan, which returns -1 when no node is
        // accessible.
        if (node < 0 || node >= this.nodeGraph.Count)
        {
            return this.GetClosestTraversibleNodeSlow(pos);
        }

        if (!this.nodeGraph[node].accessible)
        {
            // specialized version for flattening nearest traversible node
            List<int> toCheck = new List<int>();
            toCheck.AddRange(this.nodeGraph[node].neighbors);
            List<int> checkedAlready = new List<int>();

            // Searches outward through neighbour lists. These hold only accessible nodes, so a node
            // deeper inside an obstacle has none and the full scan is used.
            while (toCheck.Count > 0)
            {
                int curToCheck = toCheck[0];
                toCheck.RemoveAt(0);
                checkedAlready.Add(curToCheck);

                if (this.nodeGraph[curToCheck].accessible)
                {
                    return curToCheck;
                }

                for (int i = 0; i < this.nodeGraph[curToCheck].neighbors.Length; i++)
                {
                    if (!checkedAlready.Contains(this.nodeGraph[curToCheck].neighbors[i]))
                    {
                        toCheck.Add(this.nodeGraph[curToCheck].neighbors[i]);
                    }
                }
            }
            return this.GetClosestTraversibleNodeSlow(pos);
        }

        return node;
    }

    public int GetClosestTraversibleNodeSlow(Vector2 pos)
    {
        // A linear scan by straight-line distance over accessible nodes. Ties keep the lower
        // index.
        int best = -1;
        float d = Mathf.Infinity;
        for (int i = 0; i < this.nodeGraph.Count; i++)
        {
            if (!this.nodeGraph[i].accessible)
            {
                continue;
            }

            float curd = (pos - this.nodeGraph[i].realPosition).magnitude;
            if (curd < d)
            {
                best = i;
                d = curd;
            }
        }

        return best;
    }

    /// <summary>
    /// Distance in grid steps with diagonal steps allowed: (3,2) to (0,0) is 3.
    /// </summary>
    private int Heuristic(int startNode, int goalNode)
    {
        int[] sxy = this.GetNodeXYfromIndex(startNode);
        int[] gxy = this.GetNodeXYfromIndex(goalNode);

        // Each neighbour step, diagonals included, costs 1 by default, so this count never exceeds
        // the default path cost.
        return Mathf.Max(Mathf.Abs(sxy[0] - gxy[0]), Mathf.Abs(sxy[1] - gxy[1]));
    }

    public delegate int CustomCost(int nodeIndex);

    public int[] GeneratePath(int startNode, int endNode, CustomCost cCost = null)
    {
        // Out-of-range or blocked endpoints give an empty array, and so does an unreachable goal
        // further down.
        if (startNode < 0 || startNode >= this.nodeGraph.Count)
        {
            return new int[0];
        }
        if (endNode < 0 || endNode >= this.nodeGraph.Count)
        {
            return new int[0];
        }
        if (!this.nodeGraph[startNode].accessible || !this.nodeGraph[endNode].accessible)
        {
            return new int[0];
        }

        // a star search   A*
        SimplePriorityQueue<int> frontier = new SimplePriorityQueue<int>();
        frontier.Enqueue(startNode, 0);

        Dictionary<int, int> cameFrom = new Dictionary<int, int>();
        Dictionary<int, int> costSoFar = new Dictionary<int, int>();
        costSoFar.Add(startNode, 0);

        while (frontier.Count > 0)
        {
            int current = frontier.Dequeue();

            // The search ends when the goal is dequeued. If the queue empties first, the goal has
            // no cameFrom entry and the walk back returns an empty array.
            if (current == endNode)
            {
                break;
            }

            for (int i = 0; i < this.nodeGraph[current].neighbors.Length; i++)
            {
                // The step cost comes from the node being left: cCost(current), or 1, added to the
                // cost of reaching current. A neighbour is recorded only when it is new or reached
                // more cheaply. It is then enqueued again instead of having its priority changed,
                // so an older entry can be expanded a second time.
                int cost = 1;
                if (cCost != null)
                {
                    cost = cCost(current);
                }
                if (costSoFar.ContainsKey(current))
                {
                    cost += costSoFar[current];
                }

                if (!costSoFar.ContainsKey(this.nodeGraph[current].neighbors[i]) || cost < costSoFar[this.nodeGraph[current].neighbors[i]])
                {
                    if (costSoFar.ContainsKey(this.nodeGraph[current].neighbors[i]))
                    {
                        costSoFar[this.nodeGraph[current].neighbors[i]] = cost;
                    }
                    else
                    {
                        costSoFar.Add(this.nodeGraph[current].neighbors[i], cost);
                    }

                    int priority = cost + this.Heuristic(this.nodeGraph[current].neighbors[i], endNode);
                    frontier.Enqueue(this.nodeGraph[current].neighbors[i], priority);

                    if (cameFrom.ContainsKey(this.nodeGraph[current].neighbors[i]))
                    {
                        cameFrom[this.nodeGraph[current].neighbors[i]] = current;
                    }
                    else
                    {
                        cameFrom.Add(this.nodeGraph[current].neighbors[i], current);
                    }
                }
            }
        }

        List<int> path = new List<int>();
        // Walks cameFrom from the goal back to the start, then reverses. When start and goal are
        // the same node, the path is that single node.
        path.Add(endNode);
        int curNode = endNode;
        while (curNode != startNode)
        {
            if (!cameFrom.ContainsKey(curNode))
            {
                return new int[0];
            }
            curNode = cameFrom[curNode];
            path.Add(curNode);
        }
        path.Reverse();

        int removed = 0;
        if (this.filterPathCorners)
        {
            // smooth the path!
            switch (this.routeFiltering)
            {
                case FilteringMode.v1:
                    // v1: from each kept point i, candidates are tried from the second-to-last
                    // back toward i. Each one is removed when the point after it has a clear
                    // circle cast to i, so every segment a removal makes has been tested. With
                    // points 0 to 5, where 4 and 3 see 0 but 5 does not, the route 0, 4, 5 remains.
                    for (int i = 0; i < path.Count; i++)
                    {
                        for (int ii = path.Count - 2; ii > i; ii--)
                        {
                            Vector2 dir = this.nodeGraph[path[i]].realPosition - this.nodeGraph[path[ii + 1]].realPosition;
                            RaycastHit2D hit = Physics2D.CircleCast(this.nodeGraph[path[ii + 1]].realPosition, this.filteringRadius, dir.normalized, dir.magnitude, this.pathfindingObstacles);
                            if (hit.collider)
                            {
                                continue;
                            }
                            else
                            {
                                path.RemoveAt(ii);
                                removed++;
                            }
                        }
                    }
                    break;

                case FilteringMode.v2:
                    // Working backward from the last point, each point i is cast against earlier
                    // points starting at index 0, so the farthest-back visible point ii is found
                    // first. A clear cast removes points ii + 2 through i - 1 and sets i to ii, so
                    // after the outer decrement the search resumes at ii - 1. With points 0 to 5
                    // and a clear cast from 5 to 0, points 4, 3 and 2 go and 0, 1, 5 remain. Paths
                    // of two or fewer points are left as they are.
                    if (path.Count > 2)
                    {
                        for (int i = path.Count - 1; i > 0; i--)
                        {
                            for (int ii = 0; ii < i; ii++)
                            {
                                RaycastHit2D hit;
                                // A positive filteringRadius sweeps a circle of that radius from
                                // point i toward ii; zero or less tests a thin line.
                                if (this.filteringRadius > 0)
                                {
                                    Vector2 dir = this.nodeGraph[path[ii]].realPosition - this.nodeGraph[path[i]].realPosition;
                                    hit = Physics2D.CircleCast(this.nodeGraph[path[i]].realPosition, this.filteringRadius, dir.normalized, dir.magnitude, this.pathfindingObstacles);
                                }
                                else
                                {
                                    hit = Physics2D.Linecast(this.nodeGraph[path[ii]].realPosition, this.nodeGraph[path[i]].realPosition, this.pathfindingObstacles);
                                }

                                if (!hit.collider)
                                {
                                    for (int c = i - 1; c > ii + 1; c--)
                                    {
                                        path.RemoveAt(c);
                                        removed++;
                                    }
                                    i = ii;
                                }
                            }
                        }
                    }
                    break;

                default:
                    Debug.Log("Filtering node was not valid so filtering was omitted.");
                    break;
            }
        }
        if (this.pathGenerationMsg)
            Debug.Log("Path generated with length of " + path.Count + ". Culling filtered out " + removed + " corners.");
        return path.ToArray();
    }

    private bool CheckIsInRooms(Vector3 pos, ref ActivationTrigger[] rooms)
    {
        for (int i = 0; i < rooms.Length; i++)
        {
            // True as soon as any room's CheckInside accepts the point.
            if (rooms[i].CheckInside(pos))
            {
                return true;
            }
        }

        return false;
    }

    public void GenerateNodes()
    {
        // create boundings box for pathfinding area
        ActivationTrigger[] rooms = GameObject.FindObjectsOfType<ActivationTrigger>();
        // FindObjectsOfType returns only active objects, so rooms inactive at this moment add no
        // area and their nodes stay blocked.
        if (rooms.Length == 0)
        {
            Debug.Log("Couldn't calculate node graph since no room is active.");
            return;
        }
        // Each room's corners may come in either order (CheckInside flips them to top-left first),
        // so the box takes the least and greatest of both corners.
        Vector2 bstart = new Vector2(Mathf.Infinity, Mathf.Infinity), bend = -bstart;
        for (int i = 0; i < rooms.Length; i++)
        {
            Bounds s = rooms[i].GetBoundings();
            bstart = new Vector2(Mathf.Min(bstart.x, s.min.x, s.max.x), Mathf.Min(bstart.y, s.min.y, s.max.y));
            bend = new Vector2(Mathf.Max(bend.x, s.min.x, s.max.x), Mathf.Max(bend.y, s.min.y, s.max.y));
        }

        // For example, a 5.2 by 3 box with nodeSize 0.5 gives ceil(10.4) = 11 columns and 6 rows,
        // so 66 nodes. Columns sit at offsets 0 to 5.0, so the grid can stop short of the box's
        // far edge.
        int gridW = (int)Mathf.Ceil((bend.x - bstart.x) / this.nodeSize);
        int gridH = (int)Mathf.Ceil((bend.y - bstart.y) / this.nodeSize);

        if (this.graphGenerationMsg)
            Debug.Log("Grid: [" + gridW + "," + gridH + "] nodes on " + (bend - bstart));

        // create nodes
        this.nodeGraph.Clear();

        this.nodeGraphWidth = gridW;
        this.nodeGraphHeight = gridH;
        this.gridStartPos = bstart;

        for (int i = 0; i < gridW * gridH; i++)
        {
            Node n = new Node();
            n.xy = this.GetNodeXYfromIndex(i);

            Vector3 nPos = bstart + new Vector2(n.xy[0] * this.nodeSize, n.xy[1] * this.nodeSize);
            n.realPosition = new Vector2(nPos.x, nPos.y);

            bool isInRooms = this.CheckIsInRooms(nPos, ref rooms);

            // node avaialble, check room boundings and physics level collider
            if (isInRooms)
            {
                // A room node stays accessible only if no collider on the mask overlaps its
                // centre, or a circle of colliderAvoindanceRadius around it when that radius is
                // positive.
                if (this.colliderAvoindanceRadius <= 0)
                {
                    isInRooms = !Physics2D.OverlapPoint(nPos, this.pathfindingObstacles);
                }
                else
                {
                    isInRooms = !Physics2D.OverlapCircle(nPos, this.colliderAvoindanceRadius, this.pathfindingObstacles);
                }
            }
            n.accessible = isInRooms;

            this.nodeGraph.Add(n);
        }

        // generate node references
        for (int i = 0; i < gridH; i++)
        {
            for (int ii = 0; ii < gridW; ii++)
            {
                List<int> refs = new List<int>();

                // These are the eight surrounding cells. Cells off the grid give -1 or an index
                // past Count; the list indexer throws for both, and the catch drops them just as
                // blocked neighbours are dropped.
                refs.Add(this.GetNodeIndex(ii - 1, i - 1));
                refs.Add(this.GetNodeIndex(ii, i - 1));
                refs.Add(this.GetNodeIndex(ii + 1, i - 1));
                refs.Add(this.GetNodeIndex(ii - 1, i));
                refs.Add(this.GetNodeIndex(ii + 1, i));
                refs.Add(this.GetNodeIndex(ii - 1, i + 1));
                refs.Add(this.GetNodeIndex(ii, i + 1));
                refs.Add(this.GetNodeIndex(ii + 1, i + 1));

                for (int x = refs.Count - 1; x >= 0; x--)
                {
                    try
                    {
                        if (!this.nodeGraph[refs[x]].accessible)
                        {
                            refs.RemoveAt(x);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        refs.RemoveAt(x);
                    }
                }

                this.GetNode(ii, i).neighbors = refs.ToArray();
            }
        }
    }


    #region Gizmo

    public bool _gizmoForGrid = true;
    public bool _gizmoForRouteCullings = true;

    void OnDrawGizmos()
    {
        if (this._gizmoForGrid)
        {
            int closestNode = 0;
            if (this.nodeGraph.Count > 0)
            {
                // The node that the fill search picks for the player's position is drawn red.
                // Other accessible nodes are blue and blocked ones black.
                closestNode = this.GetclosestTraversibleNodeFill(Movement.GetInstance().transform.position);
            }
            for (int i = 0; i < this.nodeGraph.Count; i++)
            {
                Gizmos.color = this.nodeGraph[i].accessible ? Color.blue : Color.black;
                if (closestNode == i)
                {
                    Gizmos.color = Color.red;
                }
                Gizmos.DrawCube(this.nodeGraph[i].realPosition, Vector3.one * this.nodeSize * 0.5f);
            }
        }
    }

    #endregion

    #region Unit

    // creates route from start point to end
    // no start or end nodes to be caculated. Nodes are located are closest non-collider nodes
    public List<Vector3> EasyGenPath(Vector3 start, Vector3 end, CustomCost cCost = null)
    {
        // Both endpoints snap to accessible nodes, so the list starts at the node nearest the
        // start rather than the start itself. Positions come back with z = 0, and an empty list
        // means no route was found.
        int[] pathNodes = this.GeneratePath(this.GetclosestTraversibleNodeFill(start), this.GetclosestTraversibleNodeFill(end), cCost);

        List<Vector3> parsed = new List<Vector3>();

        for (int i = 0; i < pathNodes.Length; i++)
        {
            parsed.Add(this.nodeGraph[pathNodes[i]].realPosition);
        }

        return parsed;
    }

    #endregion
}
