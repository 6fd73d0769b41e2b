/*
 * Exercises cutscene playback: sprite clips looked up by key through an inheriting animation
 * database, sequencer steps run on a timeline, queued movies, sequences and narrations played
 * through FullMotionVideo, and a camera target flown along checkpoints. The static builders at the
 * top create clips, databases and sequencer steps. Each test wires its objects first, either
 * between BeginScene and EndScene or inside the Game callback. It then advances simulated time
 * with Engine.Seconds, Frame or RunUntil, or holds keys with SetKeys, and asserts on the state the
 * components reach.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J23_CutscenesTests : EngineTest
{
    /// <summary>
    /// Each frame gets a new Sprite, so Assert.Same can tell frames apart. The trigger names are
    /// the messages the clip sends, which a TrgRecorder counts in fired.
    /// </summary>
    static AnimationDBclip Clip(int frames, bool looping, params string[] triggers)
    {
        var c = ScriptableObject.CreateInstance<AnimationDBclip>();
        c.spriteList = Enumerable.Range(0, frames).Select(_ => new Sprite()).ToList();
        c.looping = looping;
        c.trigger = triggers;
        return c;
    }

    /// <summary>
    /// Pass null for a root database. The first test expects keys missing here to be found in
    /// inherit, so "fall" resolves from the base database.
    /// </summary>
    static AnimationDatabase Db(AnimationDatabase inherit, params (string key, AnimationDBclip clip)[] clips)
    {
        var db = ScriptableObject.CreateInstance<AnimationDatabase>();
        db.inherit = inherit;
        foreach (var c in clips) db.animationClips.Add(new AnimationDatabase.Entry { key = c.key, clip = c.clip });
        return db;
    }

    /// <summary>
    /// trigger and activate default to null, so Step(0f, null, activate: kill) only switches kill
    /// on at time zero.
    /// </summary>
    static AnimationSequencerSys.Step Step(float time, GameObject target, string trigger = null, GameObject activate = null)
    {
        return new AnimationSequencerSys.Step { time = time, target = target, trigger = trigger, activate = activate };
    }

    [Fact]
    public void Animation_plays_clips_by_key_frame_by_frame_and_fires_triggers()
    {
        Engine.BeginScene();
        Make("MenuStacking", typeof(MenuStacking));
        var host = Make("Host", typeof(TrgRecorder));
        var walk = Clip(3, true, "OnTrigger");
        var fall = Clip(2, false);
        var baseDb = Db(null, ("walk", Clip(1, true)), ("fall", fall));
        var db = Db(baseDb, ("idle", Clip(1, true)));
        // The overwrite entry replaces the base database's one-frame "walk" with the three-frame
        // clip that fires "OnTrigger".
        db.overwriteList.Add(new AnimationDatabase.Entry { key = "walk", clip = walk });
        // A null clip in overwriteList is expected not to hide the base clip: GetByKey("fall")
        // still returns fall, as checked below.
        db.overwriteList.Add(new AnimationDatabase.Entry { key = "fall", clip = null });
        var go = Make("Npc", typeof(SpriteRenderer));
        var ani = go.AddComponent<AnimationSystem>();
        ani.animationDB = db;
        ani.triggerHost = host;
        // While "fall" plays, this offset is expected to move the object to local (0,1,0), checked
        // after one frame.
        go.AddComponent<AnimationBasedOffset>().animationList = new[] { new AnimationBasedOffset.DataSet { animationName = "fall", localPos = new Vector3(0, 1, 0) } };
        // The renderer is expected to show this sprite once the non-looping "fall" clip has ended.
        go.AddComponent<SpriteReset>().targetSprite = new Sprite();
        // This SpriteReset has no animation beside it. The final Assert.Empty on Engine.Exceptions
        // requires that it raise nothing.
        Make("Still", typeof(SpriteReset));
        var ui = Make("Head", typeof(Image));
        var anim = ui.AddComponent<uiSpriteAnimator>();
        anim.sprites = new[] { new Sprite(), new Sprite() };
        Engine.EndScene();
        var rec = host.GetComponent<TrgRecorder>();
        var ren = go.GetComponent<SpriteRenderer>();

        // Play shows frame 0 and fires the clip's trigger at once, so fired is already 1 before
        // any time passes.
        ani.Play(ani.GetByKey("walk"));
        Assert.Equal(1, rec.fired);
        Assert.Same(walk.spriteList[0], ren.sprite);
        Engine.Seconds(0.11f);
        Assert.Same(walk.spriteList[1], ren.sprite);
        // After 0.36 s in total, the looping three-frame clip has wrapped back to frame 0, and
        // that wrap fired the trigger a second time.
        Engine.Seconds(0.25f);
        Assert.Same(walk.spriteList[0], ren.sprite);
        Assert.Equal(2, rec.fired);
        // The UI animator runs on its own clock and is on its second sprite by this point.
        Assert.Same(anim.sprites[1], ui.GetComponent<Image>().sprite);

        Assert.Same(fall, ani.GetByKey("fall"));
        ani.Play(ani.GetByKey("fall"));
        Engine.Frame();
        Assert.Equal(new Vector3(0, 1, 0), go.transform.localPosition);
        Assert.Same(fall.spriteList[0], ren.sprite);
        // The two-frame clip does not loop, so it has stopped within 0.3 s and isPlaying is false.
        Engine.Seconds(0.3f);
        Assert.False(ani.isPlaying);
        Assert.Same(go.GetComponent<SpriteReset>().targetSprite, ren.sprite);
        // An unknown key returns null rather than throwing.
        Assert.Null(ani.GetByKey("run"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J23_sequences_and_movies_play_from_the_queue_skip_and_hand_back()
    {
        GameObject kill = null, seqGo = null;
        AnimationSequencerSys seq = null;
        Game(() =>
        {
            kill = Make("Kill", typeof(TrgRecorder));
            seqGo = Make("KillSeq", typeof(AnimationSequencerSys), typeof(disableOnLaunch));
            seq = seqGo.GetComponent<AnimationSequencerSys>();
            // At 0 s the first step activates kill. At 3 s the second step sends "CutsceneEnd" to
            // kill, which TrgRecorder counts in ended.
            seq.steps = new[] { Step(0f, null, activate: kill), Step(3f, kill, "CutsceneEnd") };
            // kill starts inactive, so its becoming active shows that the first step ran.
            kill.SetActive(false);
        });
        var fmv = FullMotionVideo.GetInstance();
        fmv.fmvSkipMsg = Obj("skipMsg", null, false);
        Obj("line", fmv.fmvSkipMsg.transform).AddComponent<Text>().gameObject.AddComponent<uiLocLine>();
        var frames = new Texture[] { new Texture2D(), new Texture2D() };
        // Frame 0 ends at 0.5 s and frame 1 at 1 s. The subtitle arrays are empty and of equal
        // length, so no subtitle is shown.
        fmv.m_movies.Add(new FullMotionVideo.VideoContainer { m_name = "drop", m_sprite = new FullMotionVideo.SpriteVideo { frames = frames, sounds = new AudioClip[0], frameEndTimes = new[] { 0.5f, 1f }, subtitles = new string[0], subtitleType = new MessageMgr.MessageType[0], subShowTimes = new float[0], subtitleDurations = new float[0] } });
        fmv.m_inGameSequences.Add(new FullMotionVideo.InGameSequence { m_name = "kill", m_aniSeqSys = seq });
        // "ending" queues the movie "drop" and then the in-game sequence "kill", in that order.
        fmv.m_sequences.Add(new FullMotionVideo.Sequence { m_name = "ending", sequence = new[] { "drop", "kill" } });
        Engine.Frame();
        Assert.False(seqGo.activeSelf);

        int ends = 0;
        fmv.PlaySequence("ending", () => ends++);
        Engine.Frame();
        Assert.True(fmv.IsMenuOpen());
        Assert.Same(frames[0], fmv.m_videoFrame.texture);
        // 0.6 s is past frame 0's end time of 0.5 s, so the second texture is on screen.
        Engine.Seconds(0.6f);
        Assert.Same(frames[1], fmv.m_videoFrame.texture);
        Engine.RunUntil(() => seq.IsPlaying);
        Assert.True(kill.activeSelf);
        Assert.Equal(0, kill.GetComponent<TrgRecorder>().ended);
        // The second argument bounds how long RunUntil waits. The callback arrives only after the
        // 3 s step has delivered CutsceneEnd.
        Engine.RunUntil(() => ends > 0, 300);
        Assert.Equal(1, kill.GetComponent<TrgRecorder>().ended);
        Assert.False(fmv.IsMenuOpen());

        fmv.PlaySequence("ending", () => ends++);
        Engine.RunUntil(() => seq.IsPlaying);
        // Holding Space skips the rest. The skip is still expected to deliver CutsceneEnd (ended
        // becomes 2), call the callback and deactivate the sequence object.
        Engine.SetKeys(KeyCode.Space);
        Engine.Seconds(1.1f);
        Engine.SetKeys();
        Engine.Frame();
        Assert.Equal(2, ends);
        Assert.False(seqGo.activeSelf);
        Assert.Equal(2, kill.GetComponent<TrgRecorder>().ended);
        // A few frames after the skip, the skip message is hidden again.
        Engine.Frames(5);
        Assert.False(fmv.fmvSkipMsg.activeSelf);

        // "missing" names no movie or sequence. The queue is expected to pass over it, play "drop"
        // and still call the callback, making ends 3.
        fmv.m_sequences.Add(new FullMotionVideo.Sequence { m_name = "lost", sequence = new[] { "missing", "drop" } });
        fmv.PlaySequence("lost", () => ends++);
        Assert.True(Engine.RunUntil(() => ends == 3, 200));
        Assert.False(fmv.IsMenuOpen());
    }

    [Fact]
    public void Sequence_skipped_runs_its_remaining_steps_to_the_level_end_and_cancelled_drops_them()
    {
        Game();
        var setups = SetupManager.GetInstance();
        var end = Make("End", typeof(TrgRecorder));
        var seq = Make("Seq", typeof(AnimationSequencerSys)).GetComponent<AnimationSequencerSys>();
        var will = Make("Will", typeof(Combustion_Trg_Will));
        // The steps fall at 0, 1, 2 and 2 s. The last one sends "EndLevel" to the
        // Combustion_Trg_Will object, which is expected to switch the current setup.
        seq.steps = new[] { Step(0f, end), Step(1f, end, "OnTrigger"), Step(2f, end, "CutsceneEnd"), Step(2f, will, "EndLevel") };
        var rec = end.GetComponent<TrgRecorder>();

        seq.Launch();
        // At 1.1 s only the steps at 0 s and 1 s have run, so OnTrigger has fired once.
        Engine.Seconds(1.1f);
        Assert.Equal(1, rec.fired);
        // Cancelling drops the remaining steps. Waiting past their times shows no CutsceneEnd and
        // the setup unchanged at Setup001.
        seq.CancelSequencePlayback();
        Assert.False(seq.IsPlaying);
        Engine.Seconds(1.5f);
        Assert.Equal(0, rec.ended);
        Assert.Equal("Setup001", setups.currentSetup);

        seq.Launch();
        Engine.Frame();
        // A skip instead runs every remaining step at once: OnTrigger a second time, CutsceneEnd
        // once, and EndLevel moves the setup to Setup016.
        Engine.SetKeys(KeyCode.Space);
        Engine.Frame();
        Assert.False(seq.IsPlaying);
        Assert.Equal((2, 1), (rec.fired, rec.ended));
        Assert.Equal("Setup016", setups.currentSetup);
    }

    [Fact]
    public void Narration_skip_completes_its_text_first_then_fades_out()
    {
        Game();
        var fmv = FullMotionVideo.GetInstance();
        fmv.m_narrations.Add(new FullMotionVideo.NarrationVideo { m_name = "intro", m_narrationBackground = new Texture2D(), m_narrationText = "ID0003" });
        fmv.m_sequences.Add(new FullMotionVideo.Sequence { m_name = "start", sequence = new[] { "intro" } });
        var msg = MessageMgr.GetInstance();

        int ends = 0;
        fmv.PlaySequence("start", () => ends++);
        // After 1.1 s the narration's fullscreen text is still being typed out.
        Engine.Seconds(1.1f);
        var typer = msg.msgTextFullscreen.GetComponent<uiFSTextTyper>();
        Assert.True(typer.IsRunning);
        // The first Space completes the typing instead of ending the narration. The typer stops,
        // the full text is shown and the narration keeps playing.
        Engine.SetKeys(KeyCode.Space);
        Engine.Frame();
        Engine.SetKeys();
        Engine.Frame();
        Assert.False(typer.IsRunning);
        Assert.StartsWith("English only", msg.msgTextFullscreen.text);
        Assert.True(fmv.IsCurrentlyPlayingNarration());

        // The second Space starts the fade-out. The callback waits for the fade, so ends stays 0
        // until the 1.2 s wait.
        Engine.SetKeys(KeyCode.Space);
        Engine.Frame();
        Engine.SetKeys();
        Assert.Equal(0, ends);
        Engine.Seconds(1.2f);
        Assert.Equal(1, ends);
        Assert.False(fmv.IsMenuOpen());
    }

    [Fact]
    public void Movie_camera_target_flies_its_checkpoints_while_the_camera_follows_it()
    {
        Game();
        Engine.BeginScene();
        var mover = Make("MovieTarget").AddComponent<MovieCameraTargetSys>();
        mover.launchOnStart = true;
        // From the origin, 2 units at speed 4 take 0.5 s. Then comes a 0.5 s pause at (2,0,0),
        // then 2 units up in another 0.5 s.
        mover.checkpoints = new[]
        {
            new MovieCameraTargetSys.Checkpoint { position = new Vector3(0, 0, 0) },
            new MovieCameraTargetSys.Checkpoint { position = new Vector3(2, 0, 0), speedToHere = 4f, pauseAtDestination = 0.5f },
            new MovieCameraTargetSys.Checkpoint { position = new Vector3(2, 2, 0), speedToHere = 4f },
        };
        Engine.EndScene();
        var cam = CameraFollowing.GetInstance();
        // Although launchOnStart is set, the target is expected to stay at the origin until the
        // camera follows it.
        Engine.Seconds(1f);
        Assert.Equal(Vector3.zero, mover.transform.position);
        cam.TargetAccessor = mover.transform;
        // 0.6 s covers the 0.5 s leg, so the target is at (2,0,0).
        Engine.Seconds(0.6f);
        Assert.True(Vector3.Distance(new Vector3(2, 0, 0), mover.transform.position) < 0.1f);
        // At 0.9 s the target is still inside the 0.5 s pause.
        Engine.Seconds(0.3f);
        Assert.True(Vector3.Distance(new Vector3(2, 0, 0), mover.transform.position) < 0.1f);
        // At 1.4 s it is partway up the last leg, so y is above 0.5.
        Engine.Seconds(0.5f);
        Assert.True(mover.transform.position.y > 0.5f);
        Engine.Seconds(1f);
        Assert.True(Vector3.Distance(new Vector3(2, 2, 0), mover.transform.position) < 0.1f);
    }
}
