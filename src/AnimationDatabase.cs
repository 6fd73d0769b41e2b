using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named animation clips for an AnimationSystem. Keys missing here are looked up in inherit;
/// overwriteList replaces inherited clips, and an entry with no clip lets its key fall through.
/// </summary>
public class AnimationDatabase : ScriptableObject
{
	[System.Serializable]
	public class Entry
	{
		public string key;
		public AnimationDBclip clip;
	}

	public List<Entry> animationClips = new List<Entry>();
	public List<Entry> overwriteList = new List<Entry>();
	public AnimationDatabase inherit;
}
