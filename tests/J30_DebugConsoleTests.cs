/*
 * Tests the debug console. Typing the unlock word enables it, and its keys then change the setup,
 * the resolution, the cursor, the debug panel and click-to-walk. Type presses each character as a
 * KeyCode, which fits lowercase letters because Unity's letter key codes equal their lowercase
 * character codes.
 */
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class J30_DebugConsoleTests : EngineTest
{
    static void Type(string word) { foreach (char c in word) Press((KeyCode)c); }

    [Fact]
    public void J30_the_unlock_word_opens_the_console_whose_keys_switch_setups_resolution_cursor_panel_and_walk()
    {
        Game();
        var debug = DebugMgr.GetInstance();
        var setups = SetupManager.GetInstance();
        Assert.Equal("Setup001", setups.currentSetup);

        // Before the unlock, P leaves the setup unchanged.
        Press(KeyCode.P);
        Assert.Equal("Setup001", setups.currentSetup);

        Type("chea");
        // T and X held in the same frame keep "chea" from completing the word.
        Engine.SetKeys(KeyCode.T, KeyCode.X); Engine.Frame();
        Assert.False(DebugMgr.DebugAllowed);
        // The stray "chx" does not stop the full word from unlocking the console.
        Type("chxcheat");
        Assert.True(DebugMgr.DebugAllowed);
        // P steps to the next setup and O steps back.
        Press(KeyCode.P);
        Assert.Equal("Setup002", setups.currentSetup);
        Press(KeyCode.O);
        Assert.Equal("Setup001", setups.currentSetup);

        int width = Screen.width;
        // K changes the screen width, and J forces the cursor visible.
        Press(KeyCode.K);
        Assert.NotEqual(width, Screen.width);
        Press(KeyCode.J);
        Assert.True(debug.ForceCursorVisible);

        // L, followed by 12 frames, opens the panel; its private frametimes list has collected
        // samples by then.
        Press(KeyCode.L, 12);
        Assert.True(debug.DebugInterfaceOpen);
        var gui = debug.GetComponent<DebugMgr_internalGui>();
        Assert.True(gui.enabled);
        var samples = (System.Collections.Generic.LinkedList<float>)typeof(DebugMgr_internalGui).GetField("frametimes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui);
        Assert.NotEmpty(samples);

        var player = Movement.GetInstance().transform;
        var start = player.position;
        // Aims the mouse one unit to the right of the player; N then a click walks the player
        // there.
        Engine.SetMouse(Camera.main.WorldToScreenPoint(start + new Vector3(1f, 0f, 0f)));
        Press(KeyCode.N);
        Press(KeyCode.Mouse0);
        Engine.Seconds(1f);
        Assert.True(player.position.x > start.x + 0.5f);

        Engine.Click(""); Engine.Frame();
        Type("inv_item_");
        // Shift held with B gives the capital B in inv_item_Battery.
        Engine.SetKeys(KeyCode.LeftShift, KeyCode.B); Engine.Frame();
        Type("attery");
        Engine.Click("Add item"); Engine.Frame();
        Assert.True(Inventory.GetInstance().HasItem("inv_item_Battery"));
    }
}
