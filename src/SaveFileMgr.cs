/*
 * Builds save file paths under the persistent data folder, with one folder per profile. The
 * profile index comes from PlayerPrefs and is 0 when unset. Quicksaves are numbered one past the
 * highest number among existing files, and autosaves are named after their level. GetSavesList
 * returns the folder's files newest first. Both name builders create the profile folder when it is
 * missing.
 */
using UnityEngine;
using System.IO;

public static class SaveFileMgr {
	static System.Comparison<string> gs;

	static string GetSaveFolderPath(int index) {
		return Application.persistentDataPath + "/saves/profile_"+index;
	}
	public static int GetProfileIndex() {
		return PlayerPrefs.GetInt ("currentProfile", 0);
	}
	public static string GetQuicksaveFilename() {
		int profileIndex = GetProfileIndex ();
		int biggestIndex = 0;
		if (!Directory.Exists (GetSaveFolderPath (profileIndex))) { Directory.CreateDirectory(GetSaveFolderPath (profileIndex)); }
		else {
			// Left unsorted, because only the largest number matters here.
			string[] currentList = GetSavesList(false);
			for (int i = 0; i < currentList.Length; i++) {
				string[] nameParts = Path.GetFileNameWithoutExtension(currentList[i]).Split('_');

				int index;
				// Names with no underscore, or whose second part is not a number, are skipped.
				if (nameParts.Length > 1 && int.TryParse(nameParts[1], out index)) {
					if (index > biggestIndex) { biggestIndex = index; }
				}
			}
		}

		// With quicksave_2.sav and quicksave_7.sav present, biggestIndex ends at 7 and the name is
		// quicksave_8. A new or empty folder gives quicksave_1. A level_ file whose level name is
		// a number also counts.
		string quickSaveFilename = "quicksave_"+(biggestIndex+1);
		return GetSaveFolderPath(profileIndex)+"/"+quickSaveFilename+".sav";
	}

	public static string GetAutosaveFilename(string levelName) {
		int profileIndex = GetProfileIndex ();
		if (!Directory.Exists (GetSaveFolderPath (profileIndex))) { Directory.CreateDirectory(GetSaveFolderPath (profileIndex)); }

		return GetSaveFolderPath(profileIndex) + "/level_"+levelName+".sav";
	}

	public static string[] GetSavesList(bool runSort = true) {
		int profileIndex = GetProfileIndex ();
		if (!Directory.Exists (GetSaveFolderPath (profileIndex))) { return new string[0]; }
		string[] files = Directory.GetFiles (GetSaveFolderPath(profileIndex));
		if (files.Length > 0 && runSort) {
			// Ordered by last write time, newest first.
			System.Array.Sort(files,
			                  new System.Comparison<string>(
				delegate (string x, string y) {
					System.DateTime aDT = File.GetLastWriteTime(x);
					System.DateTime bDT = File.GetLastWriteTime(y);
					if (aDT > bDT) { return -1; }
					else if (aDT < bDT) { return 1; }
					else { return 0; }
				}
			));
		}
		return files;
	}
}
