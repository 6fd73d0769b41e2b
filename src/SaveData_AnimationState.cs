/*
 * Carries one animation's playback state through custom serialization: the current frame, the
 * animation name, a sprite override flag, and clip and frame indices. The reading constructor and
 * GetObjectData use the same five keys.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData_AnimationState : ISerializable {
	public int frame;
	public string aniName;
	public bool spriteIsOverwrite;
	public int spriteClipIndex;
	public int spriteFrameIndex;

	public SaveData_AnimationState() {
		
	}
	public SaveData_AnimationState(SerializationInfo info, StreamingContext context) {
		frame = (int)info.GetValue("frame", typeof(int));
		aniName = (string)info.GetValue("aniName", typeof(string));
		
		spriteIsOverwrite = (bool)info.GetValue("spriteIsOverwrite", typeof(bool));
		spriteClipIndex = (int)info.GetValue("spriteClipIndex", typeof(int));
		spriteFrameIndex = (int)info.GetValue("spriteFrameIndex", typeof(int));
		
	}
	/// <summary>
	/// These key names must match the constructor above exactly, because GetValue throws when a key
	/// is missing on load.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("frame", frame, typeof(int));
		info.AddValue("aniName", aniName, typeof(string));
		info.AddValue("spriteIsOverwrite", spriteIsOverwrite, typeof(bool));
		info.AddValue("spriteClipIndex", spriteClipIndex, typeof(int));
		info.AddValue("spriteFrameIndex", spriteFrameIndex, typeof(int));
	}
}
