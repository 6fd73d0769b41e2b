
/*
 * Moves the player's 2D rigidbody each physics step, either from held direction buttons or along a
 * corner list built by PlayerPathfinder, and holds it still whenever CheckAborts reports a
 * blocking state. Manual input wins: any held direction drops the current route and its callback
 * without calling it. Routes carry a PathfindMode priority and an optional callback that runs on
 * arrival, and RetargetPathfinding lets that callback send the player on while keeping both. Each
 * step also measures the distance actually covered and adds it to the journal's foot or tricycle
 * travel totals. A cloud face object is shown on request and hidden by a timer or by game over.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class Movement : MonoBehaviour
{
    private AnimationSystem CurAniSys
    {
        get
        {
            // Unity's bool test treats a destroyed component as false, so the child lookup runs
            // again until an AnimationSystem is found.
            if (!this._aniSys)
            {
                this._aniSys = this.GetComponentInChildren<AnimationSystem>();
            }

            return this._aniSys;
        }
    }

    private void Awake()
    {
        // The last Movement to wake becomes the shared instance. OnDestroy clears it only if it
        // still points here, so destroying an older instance does not unset a newer one.
        Movement.instance = this;
    }

    public static Movement GetInstance()
    {
        return Movement.instance;
    }

    protected virtual void OnDestroy()
    {
        if (object.Equals(Movement.instance, this))
        {
            Movement.instance = null;
        }
    }

    public void CloudMovement()
    {
        // Nothing happens while the death animation plays. Otherwise the cloud face is shown, and
        // FixedUpdate hides it once Time.time passes the stored time, one second later.
        if (this.CurAniSys)
        {
            switch (this.CurAniSys.GetCurrentAnimationName())
            {
                case "death":
                    return;
            }
        }

        this.CloudFace.SetActive(true);
        this._cloudtimer = Time.time + 1f;
    }

    // Use this for initialization
    private void Start()
    {
        // tk is read without a null check in CheckAborts, so a Telekinesis component is expected
        // on this object.
        this.tk = this.GetComponent<Telekinesis>();
        // The child named chr_cloudface replaces any object assigned in the inspector.
        this.CloudFace = this.transform.FindChild("chr_cloudface").gameObject;
        if (SavingManager.GetInstance())
        {
            // A loaded save drops any route in progress, so the player does not keep walking
            // toward a spot from before the load, and its jump is not counted as travel.
            SavingManager.GetInstance().OnLoaded += delegate
            {
                pf_path.Clear();
                ResetOldPos();
            };
        }
    }

    public Vector3 movVec { get; private set; }
    public Vector3 lastMovementDirection { get; private set; }

    public float Speed { get; private set; }


    public void StartTricycle()
    {
        FootstepSys footstepSys = this.GetComponent<FootstepSys>();
        if (footstepSys)
        {
            footstepSys.monoFootstep = true;
            footstepSys.customName = "tricycle";
            footstepSys.CancelNext = true;
        }

        // FindObjectOfType sees only active objects, so on the first mount the tricycle must still
        // be visible in the scene. It is then marked collected and hidden.
        if (!this.tricycleSceneObject)
        {
            this.tricycleSceneObject = FindObjectOfType<Tricycle_Item>().gameObject;
        }

        IndependentActivator indi = this.tricycleSceneObject.GetComponent<IndependentActivator>();
        if (indi)
        {
            indi.isCollected = true;
        }

        this.tricycleSceneObject.SetActive(false);

        this.isUsingTricycle = true;

        avatarAnimationMgr animgr = GetComponent<avatarAnimationMgr>();
        if (animgr)
        {
            animgr.AnimateMovement(new Vector2(-1, 0));
        }
    }

    public void StopTricycle()
    {
        FootstepSys footstepSys = this.GetComponent<FootstepSys>();
        if (footstepSys)
        {
            footstepSys.monoFootstep = false;
            footstepSys.customName = string.Empty;
            footstepSys.CancelNext = true;
        }

        // Mounting deactivated the tricycle, so this lookup uses Resources.FindObjectsOfTypeAll,
        // which also returns inactive objects, and takes the first result.
        if (!this.tricycleSceneObject)
        {
            this.tricycleSceneObject = Resources.FindObjectsOfTypeAll<Tricycle_Item>()[0].gameObject;
        }
        IndependentActivator indi = this.tricycleSceneObject.GetComponent<IndependentActivator>();
        if (indi)
        {
            indi.isCollected = false;
        }

        this.tricycleSceneObject.SetActive(true);
        // The tricycle reappears where the player dismounts.
        this.tricycleSceneObject.transform.position = transform.position;

        this.isUsingTricycle = false;

        avatarAnimationMgr animgr = GetComponent<avatarAnimationMgr>();
        if (animgr)
        {
            animgr.AnimateMovement(new Vector2(-1, 0));
        }
    }

    private float GetOptimalSpeed()
    {
        // Both values are in units per second, because FixedUpdate multiplies the chosen value by
        // fixedDeltaTime.
        return this.isUsingTricycle ? this.tricycleSpeed : this.speed;
    }

    public void ResetOldPos()
    {
        // Zero marks "no previous position". The next FixedUpdate copies the current position
        // first, so that step measures 0 and a jump in position is not counted as travel.
        this.oldPos = Vector3.zero;
    }

    public delegate void PathFindCompleteCallback();
    private PathFindCompleteCallback _curPathfindCallback = null;

    /// <summary>
    /// Declaration order is the priority. A request is refused while a higher mode is active, so
    /// Normal outranks ItemUse, TriggerUse and Speech, and None accepts anything.
    /// </summary>
    public enum PathfindMode { None, Speech, TriggerUse, ItemUse, Normal }
    public PathfindMode pathfindMode = PathfindMode.None;

    public void SetPathfindDestination(Vector3 pos, PathfindMode mode, PathFindCompleteCallback cb = null, float goalDistance = -1)
    {
        // Equal modes may replace each other. An empty path leaves the mode at None, and its
        // callback is stored but only runs on arrival, which FixedUpdate checks only while corners
        // remain.
        if (mode < this.pathfindMode)
        {
            Debug.Log("Pathfind destination setter aborted, since higher priority task already in process.");
            return;
        }

        this.pf_path = PlayerPathfinder.GetInstance().EasyGenPath(this.transform.position, pos);
        this._curPathfindCallback = cb;
        // The goal distance applies only to the last corner. A value of 0 or less keeps the
        // default arrival radius of 0.1.
        this._pfGoalDistance = goalDistance;
        this.pathfindMode = this.pf_path.Count > 0 ? mode : PathfindMode.None;
    }

    private bool _needRetargetingPass = false;
    public void RetargetPathfinding(Vector3 pos)
    {
        // Only the corners are swapped; the callback and mode stay. The flag is consumed at the
        // next arrival, right after the callback runs, and makes FixedUpdate return before
        // clearing them, so a callback that retargets is called again at the new destination.
        this.pf_path = PlayerPathfinder.GetInstance().EasyGenPath(this.transform.position, pos);
        this._needRetargetingPass = true;
    }

    private List<Vector3> pf_path = new List<Vector3>();
    private float _pfGoalDistance = -1;
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        for (int i = 0; i < this.pf_path.Count - 1; i++)
        {
            Gizmos.DrawLine(this.pf_path[i], this.pf_path[i + 1]);
        }

        if (this.pf_path.Count > 0)
        {
            Gizmos.DrawLine(transform.position, this.pf_path[0]);
        }
    }

    private bool CheckAborts()
    {
        // Every check runs with no early exit, and any true condition blocks movement for this
        // step.
        bool abort = false;

        // right off aborts, from moving
        if (MenuStacking.GetInstance() && MenuStacking.GetInstance().IsMenuOpen(null))
        {
            abort = true;
        }
        if (CameraFollowing.GetInstance() && CameraFollowing.GetInstance().HasTemporaryTarget)
        {
            abort = true;
        }
        if (StaticRoomBinding.GetInstance() && StaticRoomBinding.GetInstance().IsChangeEffectPlaying())
        {
            abort = true;
        }
        if (MessageMgr.GetInstance() && MessageMgr.GetInstance().IsFullscreenActive())
        {
            abort = true;
        }
        // Movement also stops whenever the camera follows something other than this player.
        if (CameraFollowing.GetInstance() && CameraFollowing.GetInstance().TargetAccessor != this.transform)
        {
            abort = true;
        }
        if (!this.allowed)
        {
            abort = true;
        }
        if (this.tk.powerActive)
        {
            abort = true;
        }

        // Holding the Telekinesis button blocks movement even before the power becomes active.
        if (InputManager.GetInstance() && InputManager.GetInstance().GetButton("Telekinesis"))
        {
            abort = true;
        }
        return abort;
    }

    Vector3 oldPos;
    public bool allowed = true;

    public float speed = 3;
    public float tricycleSpeed = 6;

    public GameObject tricycleSceneObject = null;
    public bool isUsingTricycle = false;

    void Update()
    {
        if (this.isUsingTricycle)
        {
            // Dismounting is refused in the same states that block movement. StopTricycle then
            // runs 0.01 s later through Invoke.
            if (InputManager.GetInstance().GetButtonDown("Mount"))
            {
                if (!this.CheckAborts())
                {
                    Invoke("StopTricycle", 0.01f);
                    return;
                }
            }
        }
    }


    private void FixedUpdate()
    {
        if (CloudFace.activeSelf && Time.time > this._cloudtimer)
        {
            this.CloudFace.SetActive(false);
        }
        if (this.CloudFace.activeInHierarchy && GameOverMgr.GetInstance().gameOverTriggered)
        {
            this.CloudFace.SetActive(false);
        }

        // A blocked step pins the body in place and reports zero speed but keeps the route, so
        // walking resumes toward the same corner once the block lifts.
        if (this.CheckAborts())
        {
            this.GetComponent<Rigidbody2D>().MovePosition(transform.position);
            this.movVec = Vector3.zero;
            this.Speed = 0;
            return;
        }

        Vector3 mov = new Vector3(0, 0, 0);
        if (InputManager.GetInstance() != null)
        {
            // Opposite buttons cancel out. Diagonal input has magnitude √2 ≈ 1.41 and is not
            // normalized, so it moves that much faster than a single direction.
            if (InputManager.GetInstance().GetButton("Move Right"))
                mov.x++;
            if (InputManager.GetInstance().GetButton("Move Left"))
                mov.x--;
            if (InputManager.GetInstance().GetButton("Move Up"))
                mov.y++;
            if (InputManager.GetInstance().GetButton("Move Down"))
                mov.y--;
        }

        if (mov.magnitude < 0.01f)
        {
            if (this.pf_path.Count > 0)
            {
                // mov points at the first corner with length 1. Corners before the last count as
                // reached within 0.1 units; the last uses _pfGoalDistance when positive, so 1.5
                // stops about 1.5 units short. This step still moves toward a corner that was just
                // removed.
                Vector3 diff = this.pf_path[0] - transform.position;
                mov = diff.normalized;
                float goalDistance = 0.10f;
                if (this.pf_path.Count == 1 && this._pfGoalDistance > 0)
                {
                    goalDistance = this._pfGoalDistance;
                }
                if (diff.magnitude < goalDistance)
                {
                    // arbitrary distance from next path corner
                    this.pf_path.RemoveAt(0);
                }
                if (this.pf_path.Count == 0)
                {
                    // arrived
                    this.pf_path.Clear();
                    // The callback runs before the mode is reset, so it can retarget, and the
                    // check after it keeps the route alive.
                    if (this._curPathfindCallback != null)
                    {
                        this._curPathfindCallback();
                        if (this._needRetargetingPass)
                        {
                            this._needRetargetingPass = false;
                            return;
                        }
                    }
                    this._curPathfindCallback = null;
                    this.pathfindMode = PathfindMode.None;
                }
            }
        }
        else
        {
            // Any direction input cancels the route, drops its callback without calling it, and
            // resets the mode so any new request is accepted.
            if (this.pf_path.Count > 0)
            {
                this.pf_path.Clear();
                this._curPathfindCallback = null;
                this.pathfindMode = PathfindMode.None;
            }
        }

        // The step is movVec × fixedDeltaTime × speed. For example, 1 × 0.02 × 3 = 0.06 units on
        // foot with a 0.02 s step.
        this.movVec = mov;
        if (mov.magnitude > 0)
        {
            // Only nonzero input updates this, so the last facing is kept while standing still.
            this.lastMovementDirection = mov;
        }

        // apply ingame input
        GetComponent<Rigidbody2D>().MovePosition(transform.position + (movVec * Time.fixedDeltaTime * this.GetOptimalSpeed()));

        // Speed is the distance the transform moved since the previous physics step, not per
        // second. That same value is added to the journal's tricycle or foot total.
        if (oldPos == Vector3.zero)
        {
            oldPos = transform.position;
        }
        this.Speed = (transform.position - oldPos).magnitude;
        oldPos = transform.position;

        if (JournalMgr.GetInstance())
        {
            if (this.isUsingTricycle)
            {
                JournalMgr.GetInstance().stats.IncreaseTravelOnTricycle(this.Speed);
            }
            else
            {
                JournalMgr.GetInstance().stats.IncreaseTravelOnFoot(this.Speed);
            }
        }
    }

    public GameObject CloudFace;

    private Telekinesis tk;

    private AnimationSystem _aniSys;


    private static Movement instance;
    private float _cloudtimer;
}
