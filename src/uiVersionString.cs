using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class uiVersionString : MonoBehaviour {
    // simple script to set text of UI element to version number.
    static string vStr = string.Empty;

    // link to the static version string so i can use it in main menu as well
    public static string GetVersion() {
        // Cached after the first call, and never empty after it, so the file is read at most once
        // and later edits are ignored.
        if (vStr != string.Empty) {
            return vStr;
        }
        string filePath = Application.dataPath + "/versionString.txt";
        string versionString = "v. ";
        if (File.Exists(filePath)) {
            versionString += File.ReadAllText(filePath);
        }
        if (Application.isEditor) {
            versionString += "[EDITOR]";
        }
        vStr = versionString;
        return versionString;
    }

    private void Start() {
        Text txt = GetComponent<Text>();
        if (txt) {
            txt.text = GetVersion();
        }
    }
}
