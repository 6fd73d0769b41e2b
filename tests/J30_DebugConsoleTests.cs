using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class J30_DebugConsoleTests : EngineTest
{
    /// <summary>The unlock holds for the rest of the process, as in the game: each test here starts and ends locked.</summary>
    static void Lock() { typeof(DebugMgr).GetField("_debugAllowed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false); }
    public J30_DebugConsoleTests() { Lock(); }
    public override void Dispose() { Lock(); base.Dispose(); }

    static void Type(string word) { foreach (char c in word) J01_StartupTests.Press((KeyCode)c); }

    [Fact]
    public void J30_the_unlock_word_opens_the_console_whose_keys_switch_setups_resolution_cursor_panel_and_walk()
    {
        J01_StartupTests.StartToMenu().cb_NewGame();
        Engine.Frames(2);
        var debug = DebugMgr.GetInstance();
        var setups = SetupManager.GetInstance();
        Assert.Equal("Setup001", setups.currentSetup);

        J01_StartupTests.Press(KeyCode.P);
        Assert.Equal("Setup001", setups.currentSetup);

        Type("chxcheat");
        Assert.True(DebugMgr.DebugAllowed);
        J01_StartupTests.Press(KeyCode.P);
        Assert.Equal("Setup002", setups.currentSetup);
        J01_StartupTests.Press(KeyCode.O);
        Assert.Equal("Setup001", setups.currentSetup);

        int width = Screen.width;
        J01_StartupTests.Press(KeyCode.K);
        Assert.NotEqual(width, Screen.width);
        J01_StartupTests.Press(KeyCode.J);
        Assert.True(debug.ForceCursorVisible);

        J01_StartupTests.Press(KeyCode.L);
        Assert.True(debug.DebugInterfaceOpen);
        var gui = debug.GetComponent<DebugMgr_internalGui>();
        Assert.True(gui.enabled);
        var samples = (System.Collections.Generic.LinkedList<float>)typeof(DebugMgr_internalGui).GetField("frametimes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui);
        Assert.NotEmpty(samples);

        var player = Movement.GetInstance().transform;
        var start = player.position;
        Engine.SetMouse(Camera.main.WorldToScreenPoint(start + new Vector3(1f, 0f, 0f)));
        J01_StartupTests.Press(KeyCode.N);
        J01_StartupTests.Press(KeyCode.Mouse0);
        Engine.Seconds(1f);
        Assert.True(player.position.x > start.x + 0.5f);
    }
}
