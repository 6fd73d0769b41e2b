using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteReset : MonoBehaviour
{
	public Sprite targetSprite;
	private AnimationSystem anisys;
	private string defaultAnim;
	
	public SpriteReset ()
	{
	}
	
	void Start()
	{
		// With no sprite set, the one on the renderer at start is the reset target.
		if (!targetSprite)
		{
			targetSprite = GetComponent<SpriteRenderer>().sprite;
		}
		anisys = GetComponent<AnimationSystem>();
		if (anisys)
		{
			defaultAnim = anisys.defaultAnimation;
		}
	}
	
	void ResetSprite()
	{
		GetComponent<SpriteRenderer>().sprite = targetSprite;
	}
	
	void Update()
	{
		// Whenever its AnimationSystem plays nothing, the sprite goes back to the target one, every frame.
		if (anisys && !anisys.isPlaying)
		{
			ResetSprite();
		}
	}
	
	/// <summary>
	/// Restarts the default animation when disabled, so the object starts from it when enabled
	/// again.
	/// </summary>
	void OnDisable()
	{
		if (anisys)
		{
			anisys.Play(anisys.GetByKey(defaultAnim), 0);
		}
	}
}
