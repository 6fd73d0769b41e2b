/*
 * Exercises the dialog system from the screen's point of view: NPC topics started with Use,
 * tutorial text, multi-line dialogs with end triggers, topic restarts, HUD and fullscreen
 * messages, and the timed dialog queue. Each test builds its scene with Game() and creates
 * speakers through DialogWorld.Npc. It then advances time with Engine.Frame and Engine.Seconds and
 * reads what is shown through DialogWorld.Line. Waits are computed from Dur, so they follow each
 * line's length instead of hard-coded times.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A speaking NPC and the dialog box's line, for the speech and journal tests.</summary>
public static class DialogWorld
{
    /// <summary>An NPC with a DialogOverTime speaker called name and a BumpSpeak holding one topic.</summary>
    public static BumpSpeak Npc(string name, Vector3 at, params string[] lines)
    {
        // The speaker's own line arrays are left empty, so only the topics added below decide what
        // the NPC says. The tests expect the name text to read charName followed by ": ", as in
        // "Bob: ".
        var go = new GameObject(name);
        go.transform.position = at;
        var dot = go.AddComponent<DialogOverTime>();
        dot.charName = name;
        dot.localizedCharName = "";
        dot.lines = new string[0];
        dot.initialDialog = new string[0];
        var bs = go.AddComponent<BumpSpeak>();
        // With no lines the NPC gets no topic at all, which lets the topic-restart test give Ann
        // only its own Important topic.
        if (lines.Length > 0) bs.topics.Add(new BumpSpeak.Topic("hello", lines));
        return bs;
    }

    /// <summary>
    /// Joins name text and line text, or gives null while the dialog box is hidden, so one value
    /// shows both who speaks and whether anything shows. A line with an empty speaker name yields
    /// only the line, as in "English only".
    /// </summary>
    public static string Line { get { return DialogMgr.GetInstance().dialogBox.activeSelf ? DialogMgr.GetInstance().nameText.text + DialogMgr.GetInstance().lineText.text : null; } }
}

/// <summary>
/// Counts OnTrigger calls, so a test can tell exactly when and how many times a dialog's end
/// trigger fired.
/// </summary>
public class DialogEndFired : MonoBehaviour { public int count; public void OnTrigger() { count++; } }

public class J19_DialogTests : EngineTest
{
    /// <summary>
    /// Seconds a line lasts when nothing closes it early. The last test pins this at 1 + 0.05 per
    /// character of the English text, e.g. 1.8 s for the 16-character "Press [E] to use".
    /// </summary>
    static float Dur(string id) { return DialogMgr.GetDialogDurationFromID(id); }

    [Fact]
    public void J19_use_near_an_npc_plays_its_topic_line_by_line_and_logs_it_in_the_journal()
    {
        Game();
        // Placed 3 units away, so Use must first walk the player over before the topic opens.
        var npc = DialogWorld.Npc("Bob", new Vector3(3, 0), "ID0001", "ID0003");
        Engine.Frame();
        TargetingMgr.GetInstance().SetTarget(npc.gameObject);

        // Far away: the player walks to the NPC first, then the first line opens and waits for the player.
        Press(KeyCode.E);
        Assert.True(Engine.RunUntil(() => DialogMgr.GetInstance().IsActive, 300));
        // Being within 1 unit of the NPC proves the walk happened before the line opened.
        Assert.True((Movement.GetInstance().transform.position - npc.transform.position).magnitude < 1f);
        Assert.Equal("Bob: Press [E] to use", DialogWorld.Line);
        Assert.Same(DialogMgr.GetInstance().avatarSprites[0], DialogMgr.GetInstance().avatarImage.sprite);
        Assert.True(DialogMgr.GetInstance().IsInterruptiveActiveOrJustSkipped && DialogMgr.GetInstance().GetIsDialogOpen(npc.gameObject));
        // Four seconds is well past the line's 1.8 s timed length, so this shows a topic line
        // waits for Use instead of timing out.
        Engine.Seconds(4);
        Assert.Equal("Bob: Press [E] to use", DialogWorld.Line);

        // Use closes it; the next line follows, and the journal's speech log holds both, newest first.
        Press(KeyCode.E);
        Engine.Frame();
        Assert.Equal("Bob: English only", DialogWorld.Line);
        Press(KeyCode.E);
        Engine.Frames(10);
        Assert.False(DialogMgr.GetInstance().IsPlaying());
        Assert.False(npc.IsCurrentlySpeaking());
        // The speech log separates entries with a blank line and puts the newest first.
        Assert.Equal("Bob: English only\n\nBob: Press [E] to use", JournalMgr.GetInstance().hook.oldLines.text);
        Assert.Contains("Bob", JournalMgr.GetInstance().stats.peopleSpokenTo);
    }

    [Fact]
    public void Multi_dialog_tutorial_text_and_add_topic_work()
    {
        Game();
        var bob = DialogWorld.Npc("Bob", new Vector3(0.2f, 0), "ID0001");
        var add = Add<Trigger_AddTopic>("addTopic");
        add.target = bob;
        add.newDialog = new[] { "ID0003" };
        add.newTopic = "news";
        add.type = BumpSpeak.Topic.TopicType.Important;
        // Calling OnTrigger directly is enough; GetTopic then returns the new topic with the given
        // lines and type.
        add.OnTrigger();
        Assert.Equal(new[] { "ID0003" }, bob.GetTopic("news").lines);
        Assert.Equal(BumpSpeak.Topic.TopicType.Important, bob.GetTopic("news").type);

        var tut = Add<TutorialText>("tutorial");
        tut.charName = "Lucifer";
        tut.charAvatar = DialogMgr.CharacterName.Lucifer;
        tut.line = "ID0002";
        Engine.Frame();
        tut.OnTrigger();
        Assert.Equal("Lucifer: One\nTwo...", DialogWorld.Line);
        // Tutorial text uses the thought-bubble look and closes by itself once its duration is
        // over, with no input.
        Assert.True(DialogMgr.GetInstance().thoughtBubbleLook.activeSelf);
        Engine.Seconds(Dur("ID0002") + 0.1f);
        Assert.Null(DialogWorld.Line);

        // The multi dialog plays its lines for their durations, holds the speaker's own speech, then fires its end trigger.
        var multi = Add<Trigger_MultiDialog>("multi");
        multi.dialogs = new[] { new Trigger_MultiDialog.DialogLine { charName = "Bob", speakerHandle = bob.gameObject, line = "ID0001" },
            new Trigger_MultiDialog.DialogLine { charName = "", line = "ID0003" } };
        multi.endTriggerObject = new GameObject("end", typeof(DialogEndFired));
        multi.endTriggerAfterLastDialog = true;
        Engine.Frame();
        multi.OnTrigger();
        Engine.Frame();
        Assert.Equal("Bob: Press [E] to use", DialogWorld.Line);
        // While Bob's line plays, the multi dialog sets his ExternalWaitTime ahead of the current
        // time to hold his own speech. After the sequence ends it is back at 0.
        Assert.True(multi.IsPlaying() && bob.ExternalWaitTime > Time.time);
        // 0.05 s past the first line's 1.8 s brings up the second line, whose empty charName
        // leaves only the text.
        Engine.Seconds(Dur("ID0001") + 0.05f);
        Assert.Equal("English only", DialogWorld.Line);
        // Not fired yet, because endTriggerAfterLastDialog waits for the last line to finish.
        Assert.Equal(0, multi.endTriggerObject.GetComponent<DialogEndFired>().count);
        Engine.Seconds(Dur("ID0003") + 0.1f);
        Assert.Null(DialogWorld.Line);
        Assert.Equal(1, multi.endTriggerObject.GetComponent<DialogEndFired>().count);
        Assert.Equal(0f, bob.ExternalWaitTime);

        // In interrupt mode it plays until its last line is closed, or until it is switched off.
        multi.useInterrupt = true;
        multi.OnTrigger();
        Engine.Frame();
        Assert.Equal("Bob: Press [E] to use", DialogWorld.Line);
        Press(KeyCode.E);
        // The next line is up within 0.2 s, far below the 1.8 s the first line would last on its
        // own, so Use advanced it.
        Engine.Seconds(0.2f);
        Assert.Equal("English only", DialogWorld.Line);
        Assert.True(multi.IsPlaying());
        Press(KeyCode.E, 10);
        // Closing the last line with Use ends the interrupt-mode sequence.
        Assert.Null(DialogWorld.Line);
        Assert.False(multi.IsPlaying());
        multi.OnTrigger();
        Engine.Frame();
        // Deactivating the trigger's object while it plays also stops it.
        multi.gameObject.SetActive(false);
        Assert.False(multi.IsPlaying());
    }

    [Fact]
    public void Topics_start_over_without_a_mundane_one_and_armed_lines_show_at_once()
    {
        Game();
        var ann = DialogWorld.Npc("Ann", new Vector3(0.2f, 0));
        ann.topics.Add(new BumpSpeak.Topic("news", new[] { "ID0001" }) { type = BumpSpeak.Topic.TopicType.Important });
        Engine.Frame();
        TargetingMgr.GetInstance().SetTarget(ann.gameObject);
        // Both rounds open with the same line: with no mundane topic, the Important topic starts
        // over instead of running out.
        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.E);
            Engine.Frame();
            Assert.Equal("Ann: Press [E] to use", DialogWorld.Line);
            Press(KeyCode.E, 10);
        }

        // A speaker armed before its first Update says the armed line, not its initial dialog.
        var eve = DialogWorld.Npc("Eve", new Vector3(3, 0)).GetComponent<DialogOverTime>();
        eve.initialDialog = new[] { "ID0003" };
        // Arming before the first Update must win over initialDialog, so the expected text is
        // ID0001's line, not ID0003's.
        eve.Arm("ID0001");
        Engine.Frame();
        Assert.Equal("Eve: Press [E] to use", DialogWorld.Line);
    }

    [Fact]
    public void System_fullscreen_and_icon_messages_show_and_time_out()
    {
        Game();
        var mm = MessageMgr.GetInstance();
        // Runs five seconds first so the messages added below are the only ones the assertions
        // see.
        Engine.Seconds(5);
        // Two messages in one frame: the second waits for the first, and neither vanishes at once.
        mm.AddMessage(new MessageMgr.Message("first", MessageMgr.MessageType.System));
        mm.AddMessage(new MessageMgr.Message("second", MessageMgr.MessageType.System));
        Engine.Frame();
        Assert.Equal(new[] { "first", "second" }, Messages());
        // After 1.4 s the first is gone but the second still shows, and it is gone by 2.8 s. The
        // second's time therefore starts after the first's.
        Engine.Seconds(1.4f);
        Assert.Equal(new[] { "second" }, Messages());
        Engine.Seconds(1.4f);
        Assert.Empty(Messages());

        mm.AddMessage(new MessageMgr.Message("wide", MessageMgr.MessageType.Fullscreen, Color.white, 2f, false, false, true));
        Assert.True(mm.IsFullscreenActive() && mm.GetIfTypingTextNotCompleted());
        // The 2 s duration is waited out only after typing has finished, which is when the
        // fullscreen message closes.
        Engine.RunUntil(() => !mm.GetIfTypingTextNotCompleted(), 500);
        Assert.StartsWith("wide", mm.msgTextFullscreen.text);
        Engine.Seconds(2f);
        Assert.False(mm.IsFullscreenActive());

        var icon = new Sprite();
        // The icon variant shows text and sprite together and closes after its 1 s duration.
        mm.ShowIconFullscreen(new MessageMgr.Message("look", MessageMgr.MessageType.Fullscreen, Color.white, 1f), icon);
        Assert.Equal("look", mm.msgTextFullscreenIcon.text);
        Assert.Same(icon, mm.msgIconFullscreenIcon.sprite);
        Engine.Seconds(1.1f);
        Assert.False(mm.IsFullscreenActive());

        mm.ShowSkipMessage();
        Engine.Frame();
        // The skip message's ID has no localization in the test data, so the fallback text is what
        // the HUD shows.
        Assert.Equal(new[] { "No localization for: ID2342" }, Messages());
    }

    [Fact]
    public void Timed_lines_last_their_english_duration_and_queue_in_order()
    {
        Game();
        var dm = DialogMgr.GetInstance();
        // With German selected, the text shown is German, but durations still come from the
        // English text: 1 + 0.05 × 12 = 1.6 s for ID0003 and 1 + 0.05 × 16 = 1.8 s for ID0001.
        PlayerPrefs.SetString("set_lang", "de");
        LocalizationSys.Reload();
        Assert.Equal(1f + 0.05f * "English only".Length, Dur("ID0003"), 4);
        Assert.Equal(1f + 0.05f * "Press [E] to use".Length, Dur("ID0001"), 4);

        dm.AddToQueue(new DialogMgr.DialogData(DialogMgr.CharacterName.Lucius, "A: ", "ID0001", "", null, false));
        dm.AddToQueue(new DialogMgr.DialogData(DialogMgr.CharacterName.Lucifer, "B: ", "ID0002", "!", null, false));
        // The first queued entry shows at once, with its name prefix, while the second waits.
        Assert.Equal("A: Drücke [E]", DialogWorld.Line);
        // 0.1 s before ID0001's 1.8 s ends the line is still up; 0.2 s later the second entry
        // shows with its "!" suffix and Lucifer's avatar, index 1.
        Engine.Seconds(Dur("ID0001") - 0.1f);
        Assert.Equal("A: Drücke [E]", DialogWorld.Line);
        Engine.Seconds(0.2f);
        Assert.Equal("B: Eins!", DialogWorld.Line);
        Assert.Same(dm.avatarSprites[1], dm.avatarImage.sprite);

        // A skip-protected line ignores Use until its duration has passed; EndDialog drops the rest of the queue.
        var locked = new DialogMgr.DialogData(DialogMgr.CharacterName.Lucius, "C: ", "ID0003", "", null, false) { isIndefinite = true, disableSkipping = true };
        dm.EndDialog();
        dm.AddToQueue(locked);
        dm.AddToQueue(new DialogMgr.DialogData(DialogMgr.CharacterName.Lucius, "D: ", "ID0003", "", null, false));
        Engine.Frame();
        Press(KeyCode.E);
        Assert.StartsWith("C: ", DialogWorld.Line);
        Engine.Seconds(Dur("ID0003"));
        // After its full 1.6 s with no input the locked line still shows, because it is
        // indefinite.
        Assert.StartsWith("C: ", DialogWorld.Line);
        Press(KeyCode.E);
        // Once the duration has passed, Use moves on to the next queued line.
        Assert.StartsWith("D: ", DialogWorld.Line);
        Assert.True(dm.IsActiveOrJustSkipped);
        dm.EndDialog();
        Assert.False(dm.IsActive);
    }
}
