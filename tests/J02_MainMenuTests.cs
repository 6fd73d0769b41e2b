/*
 * Drives the main menu with simulated key presses and direct callback calls, reading the selection
 * from the scene's EventSystem. The long test walks through new game, the load list, restart,
 * reloading the last session save, going back to the main menu and continuing, switching to the
 * second profile, and quitting. The other tests cover Escape in game, a selector built by hand in
 * a scene, and one copy of each older menu being kept when it is made twice.
 */
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class J02_MainMenuTests : EngineTest
{
    static GameObject Selected() { return Object.FindObjectOfType<EventSystem>().currentSelectedGameObject; }

    [Fact]
    public void J02_main_menu_moves_starts_loads_switches_profiles_and_quits()
    {
        var menu = StartToMenu();
        Assert.Equal("btnNewGame", Selected().name);
        Press(KeyCode.S, 12);
        Assert.Equal("btnProfiles", Selected().name);
        Press(KeyCode.W, 12);
        Assert.Equal("btnNewGame", Selected().name);
        Press(KeyCode.Return);
        Assert.Equal("Setup001", SetupManager.GetInstance().currentSetup);
        Assert.False(menu.IsMenuOpen());
        Assert.True(SetupManager.GetInstance().transform.Find("Setup001").gameObject.activeSelf);
        Engine.Frames(5);
        // Five frames after a new game starts, exactly one save must be listed.
        Assert.Single(SaveFileMgr.GetSavesList(false));

        menu.cb_LoadList();
        Engine.Frames(10);
        // After ten frames the list has built its rows, and the first row holds the selection, so
        // Return loads that save and closes the menu.
        Assert.Equal(menu.uiSavesList.transform.GetChild(0).gameObject, Selected());
        Press(KeyCode.Return);
        Assert.False(menu.IsMenuOpen());
        menu.cb_RestartLevel();
        menu.cb_LoadLastSessionSave();
        Engine.Frames(5);
        Assert.Equal("Setup001", SetupManager.GetInstance().currentSetup);

        menu.cb_MainMenu();
        Engine.Frames(2);
        menu = MenuMgr.GetInstance();
        // Back on the main menu after play, Continue is offered and Resume is not; the menu is
        // fetched again because leaving to the main menu can give a new instance.
        Assert.True(menu.IsMenuOpen() && menu.btnContinue.activeSelf && !menu.btnResume.activeSelf);
        menu.cb_Continue();
        Engine.Frames(2);
        Assert.Equal("Setup001", SetupManager.GetInstance().currentSetup);

        menu.cb_MainMenu();
        Engine.Frames(2);
        menu = MenuMgr.GetInstance();
        menu.cb_Profiles();
        // The second profile slot's button opens the name panel; confirming a name switches to
        // profile index 1, shows that name, and hides Continue for it.
        menu.uiProfilesContainer.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(menu.ui_profileNamePanel.activeSelf);
        menu.uiProfileNameField.text = "Second";
        menu.cb_ProfileNameConfirm();
        Assert.Equal(1, SaveFileMgr.GetProfileIndex());
        Assert.Equal("Second", menu.uiProfileText.GetComponent<Text>().text);
        Assert.False(menu.btnContinue.activeSelf);

        menu.cb_Quit();
        Engine.Frame();
        // Quit opens a confirmation with btn1 selected; Return on it must set
        // Engine.QuitRequested, the flag Application.Quit sets.
        Assert.Equal("btn1", Selected().name);
        Press(KeyCode.Return);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Escape_opens_the_pause_menu_in_game_and_steps_back_from_a_panel()
    {
        Game();
        var menu = MenuMgr.GetInstance();
        Press(KeyCode.Escape);
        // In game, Escape opens the pause form of the menu, with Resume shown and New Game hidden.
        Assert.True(menu.IsMenuOpen() && menu.btnResume.activeSelf && !menu.btnNewGame.activeSelf);
        menu.cb_Options();
        Engine.Frames(10);
        // From Options, the first Escape steps back to the top panel and the second closes the
        // menu; the ten-frame waits come between the presses.
        Press(KeyCode.Escape);
        Assert.True(menu.ui_topPanel.activeSelf);
        Engine.Frames(10);
        Press(KeyCode.Escape);
        Assert.False(menu.IsMenuOpen());
    }

    [Fact]
    public void A_selector_set_up_in_the_scene_steps_without_InitList()
    {
        StartToMenu();
        Engine.BeginScene();
        // The selector's fields are set inside BeginScene and EndScene and InitList is never
        // called, yet D on its selected label must still step it from Off to On.
        var sel = Make("selector", typeof(uiListSelector)).GetComponent<uiListSelector>();
        sel.label = Make("label", typeof(Selectable), typeof(Text)).GetComponent<Selectable>();
        sel.left = Make("left", typeof(Button)).GetComponent<Button>();
        sel.right = Make("right", typeof(Button)).GetComponent<Button>();
        sel.selectionLabels = new[] { "Off", "On" };
        Engine.EndScene();
        Object.FindObjectOfType<EventSystem>().SetSelectedGameObject(sel.label.gameObject);
        Press(KeyCode.D);
        Assert.Equal("On", sel.label.GetComponent<Text>().text);
    }

    [Fact]
    public void The_older_menus_keep_one_copy_when_their_scene_loads_again()
    {
        // Each older menu is made on an object with an InputManager, and a second copy is made a
        // frame later; only one instance of that menu type may remain.
        foreach (var menu in new[] { typeof(MenuMgr_depr), typeof(MenuMgr2_depr) })
        {
            Make("kept", typeof(InputManager), menu);
            Engine.Frame();
            Make("again", typeof(InputManager), menu);
            Engine.Frame();
            Assert.Single(Object.FindObjectsOfType(menu));
        }
    }
}
