/*
 * Checks that the set_lang preference picks which subtitle file answers key lookups. A missing key
 * yields the "No localization for:" marker unless the English data is passed in. A change of
 * language takes effect only after Reload.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class J05_LanguagesTests : EngineTest
{
    [Fact]
    public void J05_language_files_are_listed_loaded_and_give_lines_by_key()
    {
        PlayerPrefs.SetString("set_lang", "de");
        StartIntro();
        LocalizationSys.Reload();

        Assert.Equal(new[] { "subtitles_de.xml", "subtitles_en.xml" }, LocalizationSys.GetLocalizationFileList());
        Assert.Equal("Drücke [E]", LocalizationSys.GetWithKey("ID0001"));
        // ID0003 exists only in the English data, so the German lookup falls back to the marker
        // text.
        Assert.Equal("No localization for: ID0003", LocalizationSys.GetWithKey("ID0003"));
        Assert.Equal("English only", LocalizationSys.GetWithKey("ID0003", LocalizationSys.GetEnglishLocalizationData()));

        PlayerPrefs.SetString("set_lang", "en");
        LocalizationSys.Reload();
        Assert.Equal("One\nTwo...", LocalizationSys.GetWithKey("ID0002"));
        Assert.Equal("Press [E] to look\ncloser", LocalizationSys.GetWithKey("ID0004"));
        Assert.Equal("", LocalizationSys.GetWithKey(""));
    }
}
