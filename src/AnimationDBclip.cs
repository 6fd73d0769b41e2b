using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sprite animation asset: frames shown at frameTime frames per second, either looping or
/// holding the last frame. AnimationSystem spawns effectPref and fires the trigger names on its
/// trigger host when the clip starts and on every loop wrap.
/// </summary>
public class AnimationDBclip : ScriptableObject
{
	public List<Sprite> spriteList = new List<Sprite>();
	public float frameTime = 10f;
	public bool looping;
	public GameObject effectPref;
	public string[] trigger = new string[0];
}
