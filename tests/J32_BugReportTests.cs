/*
 * Tests the quick bug report. F8 opens an overlay that pauses menu navigation and shows the
 * cursor. Keys typed there form the description, and Return or the Send button closes the overlay
 * and writes a report folder holding report.txt and a save file.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class J32_BugReportTests : EngineTest
{
    [Fact]
    public void J32_the_report_overlay_pauses_navigation_and_stores_the_report_with_a_save()
    {
        Game();
        var navigation = Object.FindObjectOfType<EvSysMovementKeyNavigation>();

        // F8 is held for one frame and released the next, which opens the overlay.
        Engine.SetKeys(KeyCode.F8); Engine.Frame();
        Engine.SetKeys(); Engine.Frame();
        Assert.True(QuickReportMgr.GetInstance().IsReportingActive);
        Assert.False(navigation.enabled);
        Assert.True(Cursor.visible);

        // Backspace removes the S, so the description is "dog".
        foreach (var k in new[] { KeyCode.D, KeyCode.O, KeyCode.G, KeyCode.S, KeyCode.Backspace }) { Engine.SetKeys(k); Engine.Frame(); }
        Engine.SetKeys(KeyCode.Return); Engine.Frame();
        Engine.SetKeys(); Engine.Frame();

        Assert.False(QuickReportMgr.GetInstance().IsReportingActive);
        Assert.True(navigation.enabled);
        Assert.False(Cursor.visible);
        // Single fails unless exactly one report folder was written.
        var dir = Directory.GetDirectories(Path.Combine(Persistent, "reports")).Single();
        var report = File.ReadAllLines(Path.Combine(dir, "report.txt"));
        Assert.Contains("description: dog", report);
        Assert.Contains("state: Setup001", report);
        Assert.Contains("savefile: report.sav", report);
        Assert.Contains("BUGREPORT SAVE FILE", File.ReadAllText(Path.Combine(dir, "report.sav")));

        // Deleting the reports lets the next Single find only the second report.
        Directory.Delete(Path.Combine(Persistent, "reports"), true);
        Press(KeyCode.F8);
        Press(KeyCode.C);
        // The Send button submits just as Return does.
        Engine.Click("Send"); Engine.Frame();
        Assert.False(QuickReportMgr.GetInstance().IsReportingActive);
        dir = Directory.GetDirectories(Path.Combine(Persistent, "reports")).Single();
        Assert.Contains("description: c", File.ReadAllLines(Path.Combine(dir, "report.txt")));
    }
}
