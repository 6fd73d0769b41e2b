/*
 * Checks that options changed in the menu are stored in PlayerPrefs, reach components made
 * afterwards, and are read back after a restart. Sfx builds an AudioSource with an AudioVolumeSys
 * of type Sfx in its own scene block, so its volume or enabled state shows what the stored sound
 * settings do. The older menus are driven by clicking their labelled controls.
 */
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class J03_OptionsTests : EngineTest
{
    static GameObject Sfx()
    {
        Engine.BeginScene();
        var go = Make("sfx", typeof(AudioSource), typeof(AudioVolumeSys));
        go.GetComponent<AudioVolumeSys>().type = AudioVolumeSys.VolumeType.Sfx;
        Engine.EndScene();
        return go;
    }

    [Fact]
    public void J03_changed_options_are_stored_read_back_on_the_next_start_and_used()
    {
        var menu = StartToMenu();
        menu.cb_Options();
        Object.FindObjectOfType<EventSystem>().SetSelectedGameObject(menu.opt_soundVolume.gameObject);
        Engine.Frames(10);
        Press(KeyCode.A);
        // The comparison allows three decimal places, since float slider steps need not land
        // exactly on 0.9.
        Assert.Equal(0.9f, menu.opt_soundVolume.value, 3);
        menu.opt_teddyBears.SelectLeft();
        menu.opt_brightness.Set(0.5f);
        menu.opt_contrast.Set(1.234f);
        // Setting 1.234 must read back as exactly 1.23, so contrast is rounded to two decimals.
        Assert.Equal(1.23f, menu.opt_contrast.value);
        menu.opt_retroCRT.SelectRight();
        menu.cb_OptionsApply();
        // The values are checked only after Apply: teddy bears stepped left is stored as 0, and
        // the CRT option stepped right is stored as 1.
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("set_sound_volume"), 3);
        Assert.Equal(0, PlayerPrefs.GetInt("set_teddyBears"));
        Assert.Equal(1, PlayerPrefs.GetInt("set_retroCRT"));

        var sfx = Sfx();
        // Two frames give the new AudioVolumeSys time to read the stored volume.
        Engine.Frames(2);
        Assert.Equal(0.9f, sfx.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.5f, Object.FindObjectOfType<BrightnessPostProcess>().brightness);
        Assert.True(Object.FindObjectOfType<RetroPostProcess>().isEnabled);

        // After a restart the menu's properties and its option controls must hold the stored
        // values.
        menu = Restart();
        Assert.Equal(0.5f, menu.Brightness);
        Assert.False(menu.TeddyBears);
        Assert.Equal(1, menu.RetroCRT);
        Assert.Equal(0.9f, menu.opt_soundVolume.value, 3);
        Assert.Equal(0, menu.opt_teddyBears.selectionIndex);
    }

    [Fact]
    public void Switched_off_sound_mutes_its_readers_and_the_language_reloads()
    {
        var menu = StartToMenu();
        menu.cb_Options();
        menu.opt_sound.SelectLeft();
        // Stepping sound and language left switches sound off and picks "de", whose text for
        // ID0001 is then checked.
        menu.opt_language.SelectLeft();
        menu.cb_OptionsApply();
        var sfx = Sfx();
        Engine.Frames(2);
        Assert.False(sfx.GetComponent<AudioSource>().enabled);
        Assert.Equal("de", PlayerPrefs.GetString("set_lang"));
        Assert.Equal("Drücke [E]", LocalizationSys.GetWithKey("ID0001"));
    }

    [Fact]
    public void The_older_menus_apply_the_picked_resolution_and_fullscreen()
    {
        // Starting at 1280x720 fullscreen makes the change visible: two left steps on the
        // resolution must give a width of 640, and Apply must store a music volume of 0.5.
        Screen.SetResolution(1280, 720, true);
        Engine.BeginScene();
        var menu2 = Make("menu2", typeof(MenuMgr2_depr)).GetComponent<MenuMgr2_depr>();
        menu2.isMenuOpen = true;
        Engine.EndScene();
        foreach (var label in new[] { "Options", "<", "<", "Apply" }) { Engine.Click(label); Engine.Frame(); }
        Assert.Equal(640, Screen.width);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("set_music_volume"));
        Object.DestroyImmediate(menu2.gameObject);

        var menu = Make("menu", typeof(InputManager), typeof(MenuMgr_depr)).GetComponent<MenuMgr_depr>();
        Engine.Frame();
        menu.OpenSettings();
        // The resolution list is opened on its current entry, which is now 640x480, and 1920x1080
        // is picked; the control with an empty label must then turn fullscreen off before Apply.
        foreach (var label in new[] { "[ 640x480 ]", "1920x1080", "", "Apply" }) { Engine.Click(label); Engine.Frame(); }
        Assert.True(Screen.width == 1920 && !Screen.fullScreen);
    }
}
