/*
 * Drives a chasing enemy. Update picks a target and asks Pathfinding for the next waypoint: the
 * player, the navigation point farthest from the player once the cross has dropped, or an override
 * transform. It stores a move request that FixedUpdate applies to the Rigidbody2D. A throw
 * staggers the enemy toward a point for a while, and a stun pauses it. Each StaggerBack uses up
 * one of staggerSustainsLeft; at zero the cross drops and attacks stop. Near the player, it
 * attacks with notes aimed at the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class PriestAI : MonoBehaviour 
{
	public float speed = 2;
	
	public GameObject droppableCross;
	
	float staggerEnd = -1F, staggerSpeed = 1;
	bool hasStaggerTarget;
	Vector3 staggerTarget;
	
	public int staggerSustainsLeft = 5;
	
	float stunEnd = -1F;
	
	public delegate void OverrideTargetReached();
	Transform overrideTarget;
	OverrideTargetReached overrideReachedCallback;
	
	/// <summary>
	/// The callback runs once, the first time the enemy comes within 0.3 of the target.
	/// </summary>
	public void SetOverride(Transform trg, OverrideTargetReached cb)
	{
		overrideTarget = trg;
		overrideReachedCallback = cb;
	}
	
	/// <summary>
	/// Replaces the stun end instead of adding to it, so a shorter stun can cut a longer one short.
	/// </summary>
	public void AddStun(float dur)
	{
		stunEnd = Time.time + dur;
	}
	
	/// <summary>
	/// The stagger target is one unit along vec, and the speed is vec's length. For example, vec
	/// (3,0) moves toward a point one unit to the right at 3 units per second.
	/// </summary>
	public void Throw(Vector3 vec, float duration = 0.5F)
	{
		hasStaggerTarget = true;
		staggerTarget = transform.position + vec.normalized;
		staggerEnd = Time.time + duration;
		staggerSpeed = vec.magnitude;
	}
	
	public void StaggerBack(Vector3 dir)
	{
		staggerSustainsLeft--;
		AddStun(1F);
		if(staggerSustainsLeft == 0) {
			droppableCross.SetActive(true);
			droppableCross.transform.position = transform.position;
		}
		
		
		NpcAnimationMgr aniMan = GetComponent<NpcAnimationMgr>();
		if(dir.x < 0)
			aniMan.PlayOverrideOnce("fallLeft", () => { aniMan.ClearOverride(); }); 
		else
			aniMan.PlayOverrideOnce("fallRight", () => { aniMan.ClearOverride(); });
	}
		
	GameObject lucius;
	private NpcAnimationMgr _animMan;
	private NpcAnimationMgr CurrentAnimator {
		get {
			if(!_animMan)
				_animMan = GetComponent<NpcAnimationMgr>();
			return _animMan;
		}
	}
	void Start()
	{
		lucius = GameObject.FindGameObjectWithTag("Player");
		pf = GetComponent<Pathfinding>();
		
		if(SavingManager.GetInstance())
		{
			SavingManager.GetInstance().OnLoaded += () => { GetComponent<Rigidbody2D>().velocity = Vector3.zero;	};
			SavingManager.GetInstance().OnLoaded += ResetLucius;
		}
	}
	
	public void ResetLucius()
	{
		lucius.GetComponentInChildren<SpriteRenderer>().color = Color.white;
	}
	
	
	public GameObject Note;
	
	Pathfinding pf;
	void Update () 
	{
		// Clearing the move request first means every early return below leaves FixedUpdate with
		// no movement.
		MoveDirectionByProxy(Vector3.zero, 0);
		if(MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze))
			return;
		
		if(MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf)
			return;
		
		// make sure rigidbody "not kinematic" when not staggering.
		GetComponent<Rigidbody2D>().isKinematic = !hasStaggerTarget;
		
		if(Time.time < stunEnd)
		{
			GetComponent<Rigidbody2D>().velocity = Vector3.zero;
			return;	// STUNNED DO NOTHING!
		}
		
		Vector3 playerpos = lucius.transform.position;
		
		if(droppableCross && droppableCross.activeInHierarchy)	// after cross has been dropped go away.
		{
			Vector3[] navPoints = pf.navPointContainer.points;
			float highdist = float.NegativeInfinity;
			for(int i = 0; i < navPoints.Length; i++)
			{
				float dis = (Movement.GetInstance().transform.position - navPoints[i]).magnitude;
				if(dis > highdist) {
					highdist = dis;
					playerpos = navPoints[i];
				}
			}
		}
		
		if(overrideTarget)
		{
			playerpos = overrideTarget.position;
			if((transform.position - overrideTarget.position).magnitude < 0.3F)
			{
				AddStun(1);
				
				if(overrideReachedCallback != null)
					overrideReachedCallback();
				
				overrideReachedCallback = null;
			}
		}
		
		Vector3 navpos = pf.NavigateTowards(playerpos);
		
		if(hasStaggerTarget) {
			navpos = staggerTarget;
		}
		
		if(Time.time > staggerEnd)
		{
			hasStaggerTarget = false;
		}
		
		// Reaching the stagger target ends the stagger early with a half-second stun.
		if((transform.position - staggerTarget).magnitude < 0.2F && hasStaggerTarget)
		{
			hasStaggerTarget = false;
			AddStun(0.5F);
		}
		
		float thespeed = hasStaggerTarget ? staggerSpeed : speed;
		
		Vector3 dir = navpos - transform.position;
		MoveDirectionByProxy(dir, thespeed);
		
		if(staggerSustainsLeft > 0)
		{
			if((lucius.transform.position - transform.position).magnitude < 1F && !overrideTarget)
			{
				Attack();	
				AddStun(3);
			}
		}
	}
	
	public void SpawnNote()
	{
		// No notes are spawned while staggering or during a fall animation.
		if(hasStaggerTarget)
			return;
		if(CurrentAnimator)
		{
			switch(CurrentAnimator.asys.GetCurrentAnimationName())
			{
			case "fallLeft":
			case "fallRight":
				return;
			}
		}
		
		GameObject note = Instantiate(Note, transform.position + new Vector3(0, 0.4F, 0), Quaternion.identity);
		note.GetComponent<NoteProjectileMovement>().target = Movement.GetInstance().transform;
		note.GetComponent<NoteProjectileMovement>().ripple = 0.25F;
	}
	
	float canSet = 0;
	List<Vector3> pf_path;
	Vector3 pf_dest;
	/// <summary>
	/// Plans a new path at most every 0.1 seconds when targetPos changes, and drops a waypoint once
	/// within speed+0.1 of it.
	/// </summary>
	Vector3 GetPathfindVector(Vector3 targetPos, float speed)
	{
		if(targetPos != pf_dest && Time.time > canSet)
		{
			canSet = Time.time + 0.1F;
			pf_path = PlayerPathfinder.GetInstance().EasyGenPath(transform.position, targetPos, null);
			pf_dest = targetPos;
		}
		
		if(pf_path == null || pf_path.Count == 0) {
			return transform.position;
		}
		
		if((transform.position - pf_path[0]).magnitude <= speed+0.1F) {
			pf_path.RemoveAt(0);
		}
		if(pf_path.Count == 0) {
			return targetPos;
		} else {
			return pf_path[0];
		}
	}
	
	Vector3 _proxyMoveDirection;
	float _proxyMaxStep;
	static Dictionary<string, int> gf;
	void MoveDirectionByProxy(Vector3 dir, float maxStep)
	{
		_proxyMoveDirection = dir;
		_proxyMaxStep = maxStep;
	}
	
	void FixedUpdate()
	{
		// The step is capped at the remaining distance, so it never overshoots. With maxStep 2 and
		// a 0.02 fixed step it moves 0.04, or less when closer than that.
		Vector3 moveStep = _proxyMoveDirection.normalized * Mathf.Min(_proxyMaxStep * Time.fixedDeltaTime, _proxyMoveDirection.magnitude);
		GetComponent<Rigidbody2D>().MovePosition(transform.position + moveStep);
	}
		
	
	public void Attack()
	{
		// Fewer sustains left means more notes: 5 left gives one note and 1 left gives five,
		// spaced 0.4 seconds apart.
		for(int i = 0; i < 6-staggerSustainsLeft; i++) {
			Invoke("SpawnNote", i*0.4F);
		}
		
		NpcAnimationMgr aniMan = GetComponent<NpcAnimationMgr>();
		if(aniMan)
		{
			Vector3 dirTowards = (lucius.transform.position - transform.position).normalized;
			string aniSelect = string.Empty;
			
			// When the player is mostly above or below, aniSelect stays empty, which
			// NpcAnimationMgr treats as no override.
			if(dirTowards.x < -0.5F) {
				aniSelect = "attackLeft";
			} else if(dirTowards.x > 0.5F) {
				aniSelect = "attack";
			}
			
			aniMan.PlayOverrideOnce(aniSelect, () => { aniMan.ClearOverride(); });
		}
	}
}
