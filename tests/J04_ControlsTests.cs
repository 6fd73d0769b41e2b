/*
 * Checks key rebinding. In the menu's controls panel a row waits for a key, shows it, and stores
 * it in PlayerPrefs as a comma list of the keyboard and pad codes. The new key then drives
 * GetButtonDown, the localized text and uiShowKeybind labels, survives a restart, and is reset to
 * E. The other tests cover Escape during a wait, a pad button going to the second code slot, and
 * the older menus' own editors.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J04_ControlsTests : EngineTest
{
    [Fact]
    public void J04_a_rebound_button_takes_its_new_key_persists_shows_and_resets()
    {
        var menu = StartToMenu();
        menu.cb_Controls();
        // Down selects the first row, the Use button, so Return starts the wait, which is shown as
        // three dots.
        Press(KeyCode.DownArrow);
        var row = menu.uiControlsContainer.GetChild(0).GetComponent<InputElementContainer>();
        Assert.Equal("Use", row.GetData().name);
        Press(KeyCode.Return);
        Assert.Equal("...", row.keyField[0].text);
        Press(KeyCode.Q);
        var im = InputManager.GetInstance();
        Assert.Equal(KeyCode.Q, im.GetButtonObject("Use").bcode[0]);
        Assert.Equal(InputManager.GetKeyName(KeyCode.Q), row.keyField[0].text);
        // The stored value keeps the keyboard code first and then the pad code, so the
        // JoystickButton0 binding survives the rebind.
        Assert.Equal("Q,JoystickButton0", PlayerPrefs.GetString("input_Use"));

        Engine.SetKeys(KeyCode.Q);
        Engine.Frame();
        Assert.True(im.GetButtonDown("Use"));
        Engine.SetKeys();
        // The localized strings are reloaded so that the ID0001 text picks up the new key name.
        LocalizationSys.Reload();
        Assert.Equal("Press [" + InputManager.GetKeyName(KeyCode.Q) + "] to use", LocalizationSys.GetWithKey("ID0001"));
        Engine.BeginScene();
        var label = Make("keyLabel", typeof(Text), typeof(uiShowKeybind));
        label.GetComponent<uiShowKeybind>().keybind = "Use";
        Engine.EndScene();
        Engine.Frame();
        Assert.Equal(InputManager.GetKeyName(KeyCode.Q), label.GetComponent<Text>().text);

        Restart();
        Assert.Equal(KeyCode.Q, InputManager.GetInstance().GetButtonObject("Use").bcode[0]);

        MenuMgr.GetInstance().cb_ResetControls();
        // Reset brings back E and also removes the stored key from PlayerPrefs.
        Assert.Equal(KeyCode.E, InputManager.GetInstance().GetButtonObject("Use").bcode[0]);
        Assert.False(PlayerPrefs.HasKey("input_Use"));
    }

    [Fact]
    public void Escape_keeps_the_old_key_and_a_pad_button_goes_to_the_pad_column()
    {
        var menu = StartToMenu();
        menu.cb_Controls();
        var row = menu.uiControlsContainer.GetChild(0).GetComponent<InputElementContainer>();
        row.GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
        // Escape during the wait leaves E bound and keeps the controls panel open; a pad button
        // during the next wait replaces only the second code.
        Press(KeyCode.Escape);
        Assert.Equal(KeyCode.E, InputManager.GetInstance().GetButtonObject("Use").bcode[0]);
        Assert.True(menu.ui_controlsPanel.activeSelf);
        row.GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
        Press(KeyCode.JoystickButton3);
        Assert.Equal(new[] { KeyCode.E, KeyCode.JoystickButton3 }, InputManager.GetInstance().GetButtonObject("Use").bcode);
    }

    [Fact]
    public void The_older_menus_controls_editors_store_the_pressed_key()
    {
        foreach (var menu in new[] { typeof(MenuMgr_depr), typeof(MenuMgr2_depr) })
        {
            Engine.BeginScene();
            var go = Make(menu.Name, typeof(InputManager), menu);
            var im = go.GetComponent<InputManager>();
            // Each older menu gets a Use button bound to E and the first pad button; clicking its
            // code label starts the edit, Q replaces the keyboard code, and Apply stores it.
            im.buttonList.Add(new CustomButton { name = "Use", keyID = "", bcode = new[] { KeyCode.E, KeyCode.JoystickButton0 }, axis = new[] { "", "" }, axisSidePositive = new[] { true, true } });
            var menu2 = go.GetComponent<MenuMgr2_depr>();
            // Only MenuMgr2_depr has isMenuOpen, so it is opened by hand; for MenuMgr_depr the
            // lookup finds no component and the step is skipped.
            if (menu2) menu2.isMenuOpen = true;
            Engine.EndScene();
            foreach (var label in new[] { "Options", "Edit controls", "E, JoystickButton0" }) { Engine.Click(label); Engine.Frame(); }
            Press(KeyCode.Q);
            Engine.Click("Apply");
            Engine.Frames(2);
            Assert.Equal(new[] { KeyCode.Q, KeyCode.JoystickButton0 }, im.buttonList[0].bcode);
            Object.DestroyImmediate(go);
        }
    }
}
