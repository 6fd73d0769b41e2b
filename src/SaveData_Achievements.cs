/*
 * Keeps one progress counter per achievement. Custom serialization writes the array length first
 * and then one entry per element, keyed by index. The reading constructor uses that length to
 * rebuild an array of the same size.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable()]
public class SaveData_Achievements : ISerializable {
	public int[] achi_prog;

	public SaveData_Achievements() {
		
	}
	public SaveData_Achievements(SerializationInfo info, StreamingContext context) {
		// Entries are read as "achi_prog0", "achi_prog1" and so on, up to the stored length minus
		// one.
		achi_prog = new int[(int)info.GetValue("achi_len", typeof(int))];
		for (int i = 0; i < achi_prog.Length; i++) {
			achi_prog[i] = (int)info.GetValue("achi_prog"+i, typeof(int));
		}
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("achi_len", achi_prog.Length, typeof(int));
		for (int i = 0; i < achi_prog.Length; i++) {
			info.AddValue("achi_prog"+i, achi_prog[i], typeof(int));
		}
	}
}
