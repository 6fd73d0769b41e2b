using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml; // For loading XML.

/// <summary>
/// Loads the localization files, encoded in XML, from the localization data folder.
/// </summary>
public static class LocalizationSys {
    public class LocElement {
        public string id;
        public int lineNum;
        public string character;
        public string lineStr;

        public LocElement() {}

        public override string ToString () {
            return id+", "+lineNum+", "+character+", "+lineStr;
        }
    }
    /// <summary>
    /// The folder sits under Application.dataPath and ends with a slash, so file names can be
    /// appended directly.
    /// </summary>
    private static string filePathFolder = Application.dataPath+"/LocalizationData/";
    /// <summary>
    /// Both tables are keyed by the string id and kept sorted. Index lookups therefore follow key
    /// order, not file order.
    /// </summary>
    private static SortedList<string, LocElement> locData = new SortedList<string, LocElement>();
    private static SortedList<string, LocElement> locData_english = new SortedList<string, LocElement>();

    static LocalizationSys() {
        Reload();
    }

    /// <summary>
    /// Reload localization file. Also loads the English file.
    /// </summary>
    public static void Reload() {
        // The current language always loads into locData. English is kept in a second table only
        // when the current language isn't English.
        string currLangFile = GetCurrentLocFile();
        LoadFile(currLangFile);

        locData_english.Clear();
        if(GetLanguageFromFile(currLangFile) != "en") {
            // Find the English file.
            string[] fileList = GetLocalizationFileList();
            // If no file is tagged "en", index 0 stays. In that case the first listed file is
            // loaded as English.
            int currIndex = 0;
            for(int i = 0; i < fileList.Length; i++) {
                if(GetLanguageFromFile(fileList[i]) == "en") {
                    currIndex = i;
                    break;
                }
            }
            LoadFile(fileList[currIndex], locData_english);
            Debug.Log("Loaded the English localization file since a foreign localization requires the source for cutscene timings.");
        }
    }

    /// <summary>
    /// Get English localization data table.
    /// </summary>
    /// <returns>Data table.</returns>
    public static SortedList<string, LocElement> GetEnglishLocalizationData() {
        // When English was not loaded separately, the current table is English, so it is returned
        // instead.
        if(locData_english != null && locData_english.Count > 0)
            return locData_english;
        return locData;
    }

    /// <summary>
    /// Get current localization data table.
    /// </summary>
    /// <returns>Data table.</returns>
    public static SortedList<string, LocElement> GetCurrentLocalizationData() {
        return locData;
    }

    /// <summary>
    /// Returns the current dataset count.
    /// </summary>
    /// <param name="dataCnt">You can pass a custom container to get the count from. If null, the active default container is used.</param>
    /// <returns>Count.</returns>
    public static int GetCount(SortedList<string, LocElement> dataCnt = null) {
		if(dataCnt == null)
			dataCnt = locData;
		return dataCnt.Count;
	}

    /// <summary>
    /// By index, not key.
    /// </summary>
    /// <param name="ind">Index.</param>
    /// <param name="dataCnt">You can pass a custom container to read from. If null, the active default container is used.</param>
    /// <returns>Element.</returns>
    public static LocElement GetWithIndex(int ind, SortedList<string, LocElement> dataCnt = null) {
        if(dataCnt == null)
            dataCnt = locData;
        // This throws if ind is outside the range 0 to Count-1.
        return dataCnt.Values[ind];
    }

    /// <summary>
    /// Gets the current loc file.
    /// </summary>
    /// <returns>The current file string.</returns>
    public static string GetCurrentLocFile() {
		string[] fileList = GetLocalizationFileList();
        // The stored preference may be a numeric index or a language tag. It defaults to "en".
        string lastSetLang = PlayerPrefs.GetString("set_lang", "en");
        int lastIndex;
        if(!int.TryParse(lastSetLang,out lastIndex)) {
            lastIndex = GetIndexFromLanguage(lastSetLang);
        }
		// Only the upper bound is checked. Failing that check falls back to English.
		if(lastIndex >= fileList.Length) {
            lastIndex = GetIndexFromLanguage("en");
        }
		return fileList[lastIndex];
	}

    /// <summary>
    /// Locates the index for English.
    /// </summary>
    /// <returns>The default language index.</returns>
    public static int GetDefaultLanguageIndex() {
        string[] langs = ConvertFilenameListToLanguageList(GetLocalizationFileList());
        for(int i = 0; i < langs.Length; i++) {
            if(langs[i] == "en")
                return i;
        }
        // Without an English file, the first file is the default.
        return 0;
    }

    /// <summary>
    /// Gets the loc file by index.
    /// </summary>
    /// <returns>The loc file by index.</returns>
    /// <param name="ind">File index.</param>
    public static string GetLanguageFileByIndex(int ind) {
        string[] fileList = GetLocalizationFileList();
        if(ind < fileList.Length)
           return fileList[ind];
        // An out-of-range index falls back to the first file. This throws if the list is empty.
        return fileList[0]; 
    }

    /// <summary>
    /// Gets the index from language string.
    /// </summary>
    /// <returns>The index from language.</returns>
    /// <param name="lan">Language string tag.</param>
    public static int GetIndexFromLanguage(string lan) {
        string[] fileList = GetLocalizationFileList();
        for(int i = 0; i < fileList.Length; i++) {
            if(GetLanguageFromFile(fileList[i]) == lan)
                return i;
        }
        return GetDefaultLanguageIndex(); 
    }

    // The language tag is the part after the first '_' in the file name without extension.
    public static string GetLanguageFromFile(string fn) {
        string[] fileSplit = Path.GetFileNameWithoutExtension(fn).Split('_');
        if(fileSplit.Length > 1)
            return fileSplit[1];
        // The name "NULL" is returned for files without an '_' tag. It never equals a real tag
        // like "en".
        return "NULL";
    }

    public static string[] ConvertFilenameListToLanguageList(string[] fns) {
        string[] langList = new string[fns.Length];
        for(int i = 0; i < fns.Length; i++ ) {
            langList[i] = GetLanguageFromFile(fns[i]);
        }
        return langList;
    }

    public static string[] GetLocalizationFileList() {
        string[] fileList = Directory.GetFiles(filePathFolder);
        string[] blacklistList = new string[0];
        string blacklistFile = filePathFolder+"blacklist.txt";
		if(File.Exists(blacklistFile)) {
            blacklistList = File.ReadAllLines(blacklistFile);
        }
        // The sort gives a stable order, so stored numeric indices keep pointing at the same file.
        System.Array.Sort(fileList, (x, y) => string.Compare(x, y));
        List<string> stringList = new List<string>();
        for(int i = 0; i < fileList.Length; i++) {
            if(Path.GetExtension(fileList[i]) == ".xml") {
                bool allowEntryBool = true;
                string currFileName = Path.GetFileName(fileList[i]);
                for(int j = 0; j < blacklistList.Length; j++) {
                    // This is a substring match. Any blacklist line found anywhere in the file
                    // name excludes it, and an empty line excludes every file.
                    if(currFileName.Contains(blacklistList[j])) {
                        allowEntryBool = false;
                        break;
                    }
                }
                if(allowEntryBool)
                    stringList.Add(currFileName);
            }
        }
        return stringList.ToArray();
    }

    public static void LoadFile(string filename = "subtitles_en.xml", SortedList<string, LocElement> output = null) {
        string path = filePathFolder + filename;
        if (!File.Exists(path)) {
            Debug.Log("File doesn't exist: "+path);
            // A missing file leaves the target table unchanged rather than clearing it.
            return;
        }

        if(output == null)
            output = locData;
        // The table is cleared only after the file is confirmed, so a reload replaces it entirely.
        output.Clear();

        XmlDocument xml = new XmlDocument(); // Creates an XML document object.
        // With no resolver, external DTDs and entities are not fetched while loading.
        xml.XmlResolver = null;
        xml.Load(path); // Load the file.
        XmlNodeList xnl = xml.GetElementsByTagName("Row"); // Get all the rows.

        for(int i = 0; i < xnl.Count; i++) {
            LocElement newEntry = new LocElement();
            for(int j = 0; j < xnl[i].ChildNodes.Count; j++) {
                string innerText = xnl[i].ChildNodes[j].InnerText.ToString();
                // Columns are read by position: 0 is the speaker, 1 is the line number, 3 is the
                // text, and 4 is the id. Column 2 is ignored.
                switch(j) {
                    case 0:
                        newEntry.character = innerText;
                        break;
                    case 1:
                        // A non-numeric line number is left at 0.
                        int.TryParse(innerText, out newEntry.lineNum);
                        break;
                    case 3:
                        newEntry.lineStr = innerText.Replace("<br>", "\n");
                        break;
                    case 4:
                        newEntry.id = innerText;
                        break;
                }
            }
            // Rows without an id column are skipped. A duplicate id makes SortedList.Add throw and
            // stops the load.
            if(newEntry.id != null)
                output.Add(newEntry.id, newEntry);
        }
        Debug.Log("Loaded localization: "+path+" with "+xnl.Count+" elements to a container: "+output.ToString()+".");
    }

    // Replace [INPUT=ControlName] with the proper input key name found in the InputManager settings.
    public static string ProcessInputTags(string line) {
        // The greedy first group makes each match take the last tag in the line. The prefix is
        // then processed recursively, so every tag is replaced from right to left.
        System.Text.RegularExpressions.Regex reInput = new System.Text.RegularExpressions.Regex(@"(.*)\[INPUT=(.+)\]+?(.*)", System.Text.RegularExpressions.RegexOptions.Singleline);
        
        System.Text.RegularExpressions.Match matchInput = reInput.Match(line);
        if(matchInput.Success) {
            CustomButton currButton = InputManager.GetInstance().GetButtonObject(matchInput.Groups[2].Value);
            string inputKeyname = "Undefined";
            if(currButton != null) {
                inputKeyname = InputManager.GetButtonNameFromObject(currButton, 
                                                                    InputManager.GetInstance().ActiveInputColumn);
            } else if(matchInput.Groups[2].Value == "SpecialSkip") {
                // InputManager cannot return cutscene specific buttons.
                inputKeyname = InputManager.GetInstance().GetSkipKeyName();
            }
            // For example, "Press [INPUT=Jump] now" becomes "Press [Space] now" when the Jump key
            // is named Space.
            line = ProcessInputTags(matchInput.Groups[1].Value) + "[" + inputKeyname + "]" + matchInput.Groups[3].Value;
        }
        return line;
    }

    public static int GetIndexWithKey(string key, SortedList<string, LocElement> dataCnt = null) {
        if(dataCnt == null)
            dataCnt = locData;

        // Returns -1 when the key is absent.
        return dataCnt.IndexOfKey(key);
    }

    public static string GetWithKey(string key, SortedList<string, LocElement> dataCnt = null) {
        if(dataCnt == null)
            dataCnt = locData;
		// An empty key gives empty text rather than the missing-key message.
		if(key == string.Empty)
			return string.Empty;
		// A missing key returns visible placeholder text instead of throwing.
		if(!dataCnt.ContainsKey(key))
			return "No localization for: "+key;

		string textData = dataCnt[key].lineStr;
        // Input tags are replaced only when an InputManager exists. Otherwise they are returned
        // unchanged.
        if(InputManager.GetInstance())
            textData = ProcessInputTags(textData);

        // Replace the ellipsis character with three dots.
		textData = textData.Replace("…","...");

		return textData;
	}

    public static string[] GetWithKeyArray(string[] keys, SortedList<string, LocElement> dataCnt = null) {
        List<string> arr = new List<string>();
        for(int i = 0; i < keys.Length; i++) {
            arr.Add(GetWithKey(keys[i], dataCnt));
        }
        return arr.ToArray();
    }
}
