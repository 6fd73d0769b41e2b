/*
 * Checks the journal: chores given by NPCs and triggers, their completion unlocking journal items
 * and an achievement, and what the journal pages and notification show. It also covers a save/load
 * case for chore givers and statistics kept across a restart. Start swaps the scene's journal for
 * one built from the test's chores and kill pages. It then waits for startup HUD messages to
 * clear, so later message assertions see only their own.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J20_JournalTests : EngineTest
{
    /// <summary>
    /// A chore that needs one item and is given with the ID0003 line, whose English text is
    /// "English only"; thanksLine is left empty.
    /// </summary>
    static JournalMgr.Chore Chore(string name, int gain) { return new JournalMgr.Chore { choreName = name, progressGain = gain, itemsRequired = 1, choreGive = "ID0003", thanksLine = "" }; }
    static JournalMgr Jm { get { return JournalMgr.GetInstance(); } }
    /// <summary>
    /// Every hint uses the same ID, so a test can count revealed hints by their text alone.
    /// </summary>
    static JournalMgr.KillPage Page(int hints) { return new JournalMgr.KillPage { hints = Enumerable.Repeat("ID0003", hints).ToArray(), riddle = "ID0002" }; }

    /// <summary>The host's game scene, its blank journal replaced by one with the level's chores and kill pages.</summary>
    static void Start(JournalMgr.Chore[] chores, params JournalMgr.KillPage[] pages)
    {
        Game(() =>
        {
            var hud = GameObject.Find("ui_mainhud").transform;
            // DestroyImmediate removes the old journal and notification at once rather than at the
            // end of the frame, before AddJournal builds the replacements under the HUD.
            Object.DestroyImmediate(Object.FindObjectOfType<JournalMgr>().gameObject);
            Object.DestroyImmediate(hud.Find("ui_journalNotification").gameObject);
            // Without pages, one two-hint page is used.
            Scenes.AddJournal(hud, pages.Length > 0 ? pages : new[] { Page(2) }, chores);
        });
        // Fails if the startup messages are still showing after the RunUntil limit of 1000.
        Assert.True(Engine.RunUntil(() => Messages().Length == 0, 1000));
    }

    [Fact]
    public void J20_chores_are_given_progressed_finished_and_unlock_the_journal_items()
    {
        var chores = new[] { Chore("Clean room", 100), Chore("Find earrings", 100), Chore("Third", 100) };
        // A different give line for the second chore lets the test see which chore Mom is
        // offering.
        chores[1].choreGive = "ID0001";
        Start(chores);
        var ouija = new GameObject("ouija", typeof(SpriteRenderer), typeof(Ouija_Item));
        // Inactive until the ouija is unlocked; the test later checks that its renderer is
        // enabled.
        ouija.SetActive(false);
        var mom = DialogWorld.Npc("Mom", new Vector3(0.2f, 0));
        var giving = mom.gameObject.AddComponent<ChoreGiving>();
        giving.chores = new[] { "Clean room", "Find earrings" };
        giving.overrideLines = new string[0];
        Engine.Frame();
        // ChoreGiving fills a "chore" topic with the give line of the first chore in its list that
        // is still open.
        Assert.Equal(new[] { "ID0003" }, mom.GetTopic("chore").lines);

        // Talking to her gives the chore: it starts and the journal notification shows.
        TargetingMgr.GetInstance().SetTarget(mom.gameObject);
        Press(KeyCode.E);
        Engine.Frame();
        Assert.Equal("Mom: English only", DialogWorld.Line);
        // Only the first chore starts, and the journal notification appears.
        Assert.True(Jm.chores[0].started && !Jm.chores[1].started && Jm.hook.notificationIcon.gameObject.activeSelf);
        Press(KeyCode.E);

        // The cleaning trigger finishes it: a band is full and the ouija is unlocked and shown on Floor3; she gives the next chore.
        var clean = mom.gameObject.AddComponent<Trigger_CleaningChore>();
        clean.removeItem = false;
        clean.OnTrigger();
        Assert.True(Jm.chores[0].finished && Jm.hasOuija && !Jm.hasMusicBox);
        // The unlock message's ID has no localization, so the HUD shows its fallback text.
        Assert.Contains("No localization for: ID2338", Messages());
        // Finishing the chore shows Floor3, where the ouija is, and about five seconds later the
        // view is back on Floor1.
        Assert.Equal("Floor3", StaticRoomBinding.GetInstance().CurrentFloor);
        Engine.Seconds(5.1f);
        Assert.Equal("Floor1", StaticRoomBinding.GetInstance().CurrentFloor);
        Assert.True(ouija.GetComponent<SpriteRenderer>().enabled);
        // The topic now offers the second chore's line.
        Assert.Equal(new[] { "ID0001" }, mom.GetTopic("chore").lines);
        Press(KeyCode.E);
        Engine.Frame();
        Assert.Equal("Mom: Press [E] to use", DialogWorld.Line);
        Assert.True(Jm.chores[1].started);

        var earrings = mom.gameObject.AddComponent<ItemTrigger_EarringsChore>();
        mom.gameObject.AddComponent<ItemUseArea>().allowedItem = "Earrings";
        earrings.OnTrigger();
        Engine.Frame();
        Assert.True(Jm.chores[1].finished && Jm.hasMusicBox && !Jm.hasTricycle);
        // Once both of her chores are finished, the "chore" topic is removed.
        Assert.False(mom.HasTopic("chore"));

        // A chore given by a trigger, finished by another cleaning trigger, unlocks the tricycle.
        new GameObject("add", typeof(Trigger_AddChore)).GetComponent<Trigger_AddChore>().choreName = "Third";
        Object.FindObjectOfType<Trigger_AddChore>().OnTrigger();
        var third = Add<Trigger_CleaningChore>("third");
        // This trigger's field is named choreNam; it picks the third chore by name.
        third.choreNam = "Third";
        third.removeItem = false;
        third.OnTrigger();
        Assert.True(Jm.chores[2].finished && Jm.hasTricycle);
        // Finishing the third chore also completes this achievement.
        Assert.True(AchievementsMgr.GetInstance().GetByName("Mommy's little helper").isDone);
    }

    [Fact]
    public void A_chore_giver_gone_from_the_scene_is_left_out_of_later_loads()
    {
        Start(new[] { Chore("Clean room", 10) });
        var mom = DialogWorld.Npc("Mom", new Vector3(3, 0));
        var giving = mom.gameObject.AddComponent<ChoreGiving>();
        giving.chores = new[] { "Clean room" };
        giving.overrideLines = new string[0];
        // Names the method called on the giver's object when its chores are finished; TrgRecorder
        // counts the call.
        giving.finishedTrigger = "OnTrigger";
        var done = mom.gameObject.AddComponent<TrgRecorder>();
        Engine.Frame();
        Jm.StartChore(0);
        Jm.chores[0].finished = true;
        Engine.Frame();
        // One call after the chore is marked finished.
        Assert.Equal(1, done.fired);
        Press(KeyCode.F5);
        Object.Destroy(mom.gameObject);
        Engine.Frame();
        // After F5, the giver is destroyed and F9 is pressed. The count stays at 1, so the later
        // load does not fire the finished trigger again for a giver no longer in the scene.
        Press(KeyCode.F9, 2);
        Assert.Equal(1, done.fired);
    }

    [Fact]
    public void Journal_opens_shows_its_pages_and_highlights_new_entries()
    {
        Start(new[] { Chore("Clean room", 50), Chore("Other", 50) }, Page(2), Page(3));
        var h = Jm.hook;
        Jm.StartChore(0);
        Jm.chores[0].finished = true;
        Jm.IncrementChoreProgress(150);
        var adv = Add<Trigger_AdvanceJournal>("advance");
        adv.OnTrigger();
        // Advancing the journal reveals a second hint on kill page 1.
        Assert.Equal(2, Jm.killPages[1].hintsVisible);

        // Opened through the notification: the kill page of the chapter, its new hint revealed letter by letter.
        Press(KeyCode.Tab);
        Engine.Frame();
        Assert.True(Jm.IsMenuOpen() && h.journalUI.activeSelf && h.killPage.activeSelf);
        Assert.False(h.notificationIcon.gameObject.activeSelf);
        Assert.Equal("English only", h.killHints[0].text);
        // The newly revealed hint is still typing, while the first is already complete.
        Assert.True(h.killHints[1].text.Length < "English only".Length);
        Engine.Seconds(0.5f);
        Assert.Equal("English only", h.killHints[1].text);
        // The page has three hints but only two are visible, so the third stays empty.
        Assert.Equal("", h.killHints[2].text);
        Assert.Equal("One\nTwo...", h.riddleText.text);
        Press(KeyCode.Escape);
        // Escape leaves the kill page for the main page and keeps the journal open.
        Assert.True(Jm.IsMenuOpen() && h.mainPage.activeSelf && !h.killPage.activeSelf);

        // The main page: chapter, band, the started chore revealed, the finished one's tick animated once.
        Jm.SetCurrentPage(-1);
        Engine.Frame();
        Assert.True(h.mainPage.activeSelf);
        // On the main page, the targeting image sits on the first kill-page link.
        Assert.Equal(h.killPageLinks[0].GetComponent<RectTransform>().anchoredPosition, Jm.targetingImage.rectTransform.anchoredPosition);
        Assert.Equal("2", h.chapterIndex.GetComponent<Text>().text);
        Assert.Equal("50%", h.behaviorPercent.GetComponent<Text>().text);
        // Only the started chore's text is shown; the unstarted one stays hidden.
        Assert.True(h.choreTexts[0].gameObject.activeSelf && !h.choreTexts[1].gameObject.activeSelf);
        Assert.True(h.choreCompleteIcons[0].gameObject.activeSelf);
        // A finished chore's tick gets a highlighter. After its animation the highlighter is
        // removed and the scale is back to one.
        Assert.NotNull(h.choreCompleteIcons[0].GetComponent<ChoreTickmarkHighlighter>());
        Engine.Seconds(0.6f);
        Assert.Equal("Clean room", h.choreTexts[0].text);
        Assert.Null(h.choreCompleteIcons[0].GetComponent<ChoreTickmarkHighlighter>());
        Assert.Equal(Vector3.one, h.choreCompleteIcons[0].transform.localScale);

        Press(KeyCode.Tab);
        Engine.Frame();
        Assert.False(Jm.IsMenuOpen() || h.journalUI.activeSelf);

        // The notification hides while HUD messages show.
        Jm.AdvanceJournal(1);
        MessageMgr.GetInstance().AddMessage(new MessageMgr.Message("hi", MessageMgr.MessageType.System));
        Engine.Frame();
        // The notification hides while a HUD message shows and returns once the messages have
        // cleared.
        Assert.False(h.notificationIcon.gameObject.activeSelf);
        Engine.RunUntil(() => Messages().Length == 0, 300);
        Engine.Frame();
        Assert.True(h.notificationIcon.gameObject.activeSelf);
    }

    [Fact]
    public void Statistics_are_kept_and_come_back_on_the_next_start()
    {
        Game();
        Jm.stats.AddCollectedItem();
        Jm.stats.IncreaseTravelOnFoot(12.7f);
        Jm.stats.AddSpokenPerson("Bob");
        // Time passes before the restart, and the values come back on the next Game().
        Engine.Seconds(10.5f);
        Engine.Reset();

        Game();
        Assert.Equal(1, Jm.stats.itemsCollected);
        // Distance 12.7 comes back as 12, so only whole units are kept.
        Assert.Equal(12f, Jm.stats.distanceTravelledOnFoot);
        Assert.Equal(new[] { "Bob" }, Jm.stats.peopleSpokenTo);
    }
}
