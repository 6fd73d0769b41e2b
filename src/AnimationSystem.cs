using UnityEngine;
using System;
using Random = UnityEngine.Random;

[RequireComponent(typeof(SpriteRenderer))]
public class AnimationSystem : MonoBehaviour
{
	public AnimationDatabase animationDB;
	public string defaultAnimation;
	public bool playOnStart, playOnAwake, playOnEnable;
	public GameObject triggerHost;

	/// <summary>
	/// Set once a direction clip is found while DirectionLock is on, and cleared when the playing
	/// clip reaches its last frame, so the locked clip can be reused when the vector gives no
	/// direction.
	/// </summary>
	private bool _currentlyDlocking;
	private AnimationDBclip _currentDlockAnimation;
	///<summary>
	/// Gets the name of the current animations key in the database.
	/// If no animations are playing, String.Empty is returned.
	///</summary>
	public string GetCurrentAnimationName()
	{
		if (_current == null)
			return String.Empty;
		if (_current == null)
			return String.Empty;

		return GetAnimationName(_current, this.animationDB);
	}
	///<summary>
	///Gets the name of the animation in the database.
	///If the animation is not found, String.Empty is returned.
	///</summary>
	public string GetAnimationName(AnimationDBclip clip, AnimationDatabase db, int layer = 0)
	{
		if (clip == null)
		{
			Debug.LogWarning(this + " clip was not given.");
			return String.Empty;
		}
		if (db == null)
		{
			Debug.LogWarning(this + " database was not given.");
			return String.Empty;
		}
		// Only the given database and one inherited level are searched; deeper chains stop here
		// with a warning.
		if (layer > 1)
		{
			Debug.LogWarning(this.ToString() + " couldn't find animation name since inheritance went too deep.");
			return String.Empty;
		}
		// Own clips are checked before the overwrite list, so a clip listed in both returns its
		// animationClips key.
		for (int i = 0; i < db.animationClips.Count; i++)
		{
			if (db.animationClips[i].clip == null)
				continue;
			if (db.animationClips[i].clip.Equals(clip))
				return db.animationClips[i].key;
		}
		for (int i = 0; i < db.overwriteList.Count; i++)
		{
			if (db.overwriteList[i].clip == null)
				continue;
			if (db.overwriteList[i].clip.Equals(clip))
				return db.overwriteList[i].key;
		}
		if (db.inherit != null)
		{
			// The pre-increment passes the next level down, so a chain of three databases reaches
			// layer 2 and stops at the check above.
			return GetAnimationName(clip, db.inherit, ++layer);
		}
		Debug.LogWarning(this.ToString() + " couldn't find animation name from database " + db.ToString() + " at inheritance level " + layer);
		return String.Empty;
	}

	///<summary>
	/// Gets the clip with given key from the animation system's DB
	/// If the clip does not exist, then null is returned.
	///</summary>
	///<returns>AnimationDBclip with the given key, or null if the key does not exist.</returns>
	public AnimationDBclip GetByKey(string key)
	{
		if (animationDB != null)
			return GetByKey(key, animationDB);
		return null;
	}
	/// <summary>
	/// Gets the AnimationDBclip in the database at given key.
	/// null is returned if the key doesn't exist.
	/// </summary>
	public AnimationDBclip GetByKey(string key, AnimationDatabase db, int layer = 0)
	{
		if (layer > 1)
		{
			Debug.LogWarning(this.ToString() + " couldn't find animation with key " + key + " since inheritance went too deep.");
			return null;
		}
		for (int i = 0; i < db.animationClips.Count; i++)
		{
			if (db.animationClips[i].key == key)
				return db.animationClips[i].clip;
		}
		for (int i = 0; i < db.overwriteList.Count; i++)
		{
			// Overwrite entries with a null clip are skipped, letting the key fall through to the
			// inherited database.
			if (db.overwriteList[i].key == key && db.overwriteList[i].clip != null)
				return db.overwriteList[i].clip;
		}
		if (db.inherit != null)
		{
			return GetByKey(key, db.inherit, ++layer);
		}
		Debug.LogWarning(this.ToString() + " couldn't find animation with key " + key + " from database " + db.ToString());
		return null;
	}

	/// <summary>
	/// If true, the direction stays the same until vector2 stops moving or changes direction.
	/// </summary>
	public bool DirectionLock {get;set;}

	/// <summary>
	/// Gets the animation clip which Vector2 vector is facing.
	///	If no direction is, then the center animation is used instead.
	/// If Center, Left, Up, Right, Down all point to null animations, return null.
	/// </summary>
	/// <returns>The animation clip which Vector2 vector is facing.</returns>
	/// <param name="vector">Vector.</param>
	/// <param name="center">Center Animation to default to if no direction was found.</param>
	/// <param name="left">Left animation to use if the Vector is facing left.</param>
	/// <param name="up">Up animation to use if the Vector is facing up.</param>
	/// <param name="right">Right animation to use if the Vector is facing right.</param>
	/// <param name="down">Down animation to use if the Vector is facing down.</param>
	public AnimationDBclip GetByDirectionVector(Vector2 vector, string center, string left, string up, string right, string down)
	{
		AnimationDBclip toReturn = null;
		// Horizontal wins over vertical: (0.8, 0.8) normalises to about (0.71, 0.71) and picks
		// right. Exact diagonals land outside every branch only if both parts are at most 0.5,
		// which a nonzero normalised vector cannot be, so only a zero vector falls through.
		Vector2 v = vector.normalized;
		if (v.x < -0.5f)
		{
			toReturn = GetByKey(left);
		}
		else if (v.x > 0.5f)
		{
			toReturn = GetByKey(right);
		}
		else if (v.y < -0.5f)
		{
			toReturn = GetByKey(down);
		}
		else if (v.y > 0.5f)
		{
			toReturn = GetByKey(up);
		}
		if (DirectionLock && toReturn != null)
		{
			_currentDlockAnimation = toReturn;
			_currentlyDlocking = true;
		}
		if (toReturn != null)
		{
			return toReturn;
		}
		else if (DirectionLock && _currentlyDlocking)
		{
			return _currentDlockAnimation;
		}

		// An empty center key returns null without a lookup.
		if (center == String.Empty)
			return null;
		return GetByKey(center);
	}

	private void CheckEffectInit()
	{
		if (_current.effectPref)
			Instantiate(_current.effectPref, transform.position, transform.rotation);
		// Every trigger fires each time the clip starts and again each time a looping clip wraps.
		for (int i = 0; i < _current.trigger.Length; i++)
		{
			TriggerHandler.FireTrigger(triggerHost, _current.trigger[i], true, true);
		}
	}
	///<summary>Plays the given clip from the given starting frame. 
	///NOTE: This method does and fires trigger events and visual effects.</summary>
	public void Play(AnimationDBclip c, int startframe = 0)
	{
		if (!c)
		{
			this.Stop();
			return;
		}
		// Playing the clip that is already current does nothing, so the frame index and effects
		// are not restarted.
		if (c != _current)
		{
			index = startframe;
		 	_current = c;
			// frameTime is used as frames per second: 10 gives a new frame every 0.1 seconds.
			frameLeft = Time.time + (1f / _current.frameTime);
			_isPlaying = true;
			CheckEffectInit();

			if (spr_ren)
				spr_ren.sprite = _current.spriteList[index];
		}
	}

	/// <summary>
	/// Stops any animation from playing. 
	/// </summary>
	public void Stop()
	{
		// The index keeps its last value.
		this._current = null;
		this._isPlaying = false;
	}


	public AnimationDBclip current
	{
		get
		{
			return this._current;
		}
	}
	/// <summary>
	/// Looping the current clip or not
	/// </summary>
	/// <value><c>true</c> if is looping; otherwise, <c>false</c>.</value>
	public bool isLooping
	{
		get
		{
			if (!_current)
				return false;
			return _current.looping;
		}
	}

	AnimationDBclip _current;
	int _index;
	public int index
	{
		get
		{
			return this._index;
		}
		set
		{
			this._index = value;
		}
	}
	float frameLeft;
	bool _isPlaying;
	public bool isPlaying
	{ 
		get
		{
			return this._isPlaying;
		}
	}
	SpriteRenderer spr_ren;
	/// <summary>
	/// Awake, Start and OnEnable each fetch the renderer before playing because any of them may be
	/// the first to run.
	/// </summary>
	void Awake()
	{
		spr_ren = GetComponent<SpriteRenderer>();
		if (playOnAwake)
		{
			Play(GetByKey(defaultAnimation));
		}
	}
	void Start()
	{
		spr_ren = GetComponent<SpriteRenderer>();
		if (playOnStart)
		{
			Play(GetByKey(defaultAnimation));
		}
	}
	void OnEnable()
	{
		spr_ren = GetComponent<SpriteRenderer>();
		if (playOnEnable)
		{
			Play(GetByKey(defaultAnimation));
		}
	}

	public bool AllowDuringGameover{ get; set; }
	// Update is called once per frame
	void Update()
	{
		if (!_current)
		{
			return;
		}
		// While the game-over menu is open, frames stop advancing unless AllowDuringGameover is
		// set.
		if (!AllowDuringGameover && MenuStacking.GetInstance().IsMenuOpen(MenuStacking.MenuMask.GameOver))
		{
			return;
		}
		if (Time.time > frameLeft)
		{
			// Timing restarts from the current time, so a long frame delays later frames rather
			// than skipping ahead.
			frameLeft = Time.time + (1f / current.frameTime);
			index++;
			
			if (index >= _current.spriteList.Count)
			{
				if (_current.looping)
				{
					_index = 0;
					CheckEffectInit();
				}
				else
				{
					// A non-looping clip holds its last frame; Update keeps running but shows the
					// same sprite.
					_index = _current.spriteList.Count - 1;
					_isPlaying = false;
				}
				_currentlyDlocking = false;
			}
			if (spr_ren)
				spr_ren.sprite = _current.spriteList[_index];

		}
	}

	/// <summary>
	/// Reassigns the sprite to the given index.
	/// If ind is not given, the sprite is reassigned to the current index.
	/// </summary>
	public void ReAssignSprite(int ind = -1)
	{
		// Any negative value means the current index.
		if (ind < 0)
			ind = _index;
		if (_current == null)
		{
			Debug.Log("Couldn't ReAssignSprite since _current == null on " + this, this);
			return;
		}
		if (!spr_ren)
		{
			spr_ren = GetComponent<SpriteRenderer>();
		}
		if (spr_ren)
			spr_ren.sprite = _current.spriteList[ind];
	}
}
