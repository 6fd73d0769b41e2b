/*
 * Checks AudioMgr's sound sets and pool, InGameMusicSys track choice for setup, room and event
 * music, and components that play sounds or scale volume from the options. World replaces the
 * scene's AudioMgr with one whose pool holds only "door" and "steps" sets in two sources, so two
 * playing sounds fill it. PlayerPrefs values written before World choose the set variant and the
 * sound and music volumes.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class J26_SoundTests : EngineTest
{
    AudioMgr sfx;
    InGameMusicSys music;

    /// <summary>The host's game scene, its sound pool holding the level's door and steps sets in two sources.</summary>
    void World()
    {
        Game(() =>
        {
            // DestroyImmediate removes the old manager at once, so only the replacement remains
            // when the scene starts.
            Object.DestroyImmediate(Object.FindObjectOfType<AudioMgr>().gameObject);
            Scenes.AddAudio("AudioMgr", AudioMgr.VolumeType.Sfx, "door", "steps").maxSimulAudio = 2;
        });
        (sfx, music) = (AudioMgr.GetInstance(), InGameMusicSys.GetInstance());
    }

    /// <summary>
    /// A length of 100 s keeps clips playing for as long as any test runs.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 100f }; }

    [Fact]
    public void J26_sound_sets_play_by_choice_and_volume_and_music_follows_rooms_events_and_alerts()
    {
        // With set_authLvlSounds at 1, "door" plays "door_old". Without it, it plays
        // "door_modern", as the second test shows.
        PlayerPrefs.SetInt("set_authLvlSounds", 1);
        PlayerPrefs.SetFloat("set_sound_volume", 0.4f);
        PlayerPrefs.SetFloat("set_music_volume", 0.5f);
        World();
        var src = sfx.PlaySound("door");
        Assert.Equal("door_old", src.clip.name);
        Assert.Equal(0.4f, src.volume);
        Assert.True(src.isPlaying);

        Engine.Seconds(1.1f);
        // After 1.1 s the setup's own music plays at the music volume of 0.5.
        Assert.Equal("music_Setup001", music.MusicAudioSource.clip.name);
        Assert.Equal(0.5f, music.MusicAudioSource.volume);
        Engine.BeginScene();
        var room = new GameObject("Kitchen");
        // Room music replaces the setup track with a cross-fade. Event music then overrides the
        // room, disabling both returns to the setup track, and muting leaves no clip.
        room.AddComponent<RoomMusicSys>().musicTrack = Clip("kitchen");
        Engine.EndScene();
        Engine.Frame();
        Assert.Equal("kitchen", music.MusicAudioSource.clip.name);
        Assert.True(music.IsCrossFading);
        Engine.BeginScene();
        var ev = new GameObject("Chase");
        ev.AddComponent<EventMusicSys>().track = Clip("chase");
        Engine.EndScene();
        Engine.Frame();
        Assert.Equal("chase", music.MusicAudioSource.clip.name);
        ev.SetActive(false);
        room.SetActive(false);
        Engine.Frame();
        Assert.Equal("music_Setup001", music.MusicAudioSource.clip.name);
        music.isMuted = true;
        Engine.Frame();
        Assert.Null(music.MusicAudioSource.clip);
    }

    [Fact]
    public void Sound_pool_honours_atomic_the_switch_and_its_size()
    {
        World();
        Assert.Equal("door_modern", sfx.PlaySound("door").clip.name);
        // With the atomic flag, a second "door" is refused while the first is still playing.
        Assert.Null(sfx.PlaySound("door", true));
        Assert.NotNull(sfx.PlaySound("steps"));
        // With two sources in use, a further sound returns null and logs the pool-full message.
        Assert.Null(sfx.PlaySound("steps"));
        Assert.Contains("Maximum amount of audio sources already in use.", Logged);
        sfx.HaltSound("door");
        Assert.Equal(1, sfx.AudioSourcesArray.Count(s => s.isPlaying));
        Assert.Null(sfx.PlaySound("nothing"));
        sfx.HaltSoundAll();
        // With set_enable_sound at 0, nothing plays.
        PlayerPrefs.SetInt("set_enable_sound", 0);
        Assert.Null(sfx.PlaySound("door"));
        Assert.DoesNotContain(sfx.AudioSourcesArray, s => s.isPlaying);
    }

    [Fact]
    public void Sound_parts_loop_wait_trigger_and_follow_the_options()
    {
        PlayerPrefs.SetFloat("set_sound_volume", 0.8f);
        World();
        var loop = Add<ContinuousSound>("fridge");
        loop.sound = "door";
        Engine.Seconds(2f);
        // The continuous sound plays looped in one source, and disabling the component stops it.
        var looping = sfx.AudioSourcesArray.Single(s => s.isPlaying);
        Assert.True(looping.loop);
        loop.enabled = false;
        Assert.False(looping.isPlaying);

        var rnd = Add<RandomDelaySound>("clock");
        rnd.soundName = "steps";
        // With min and max both 0.5 s, the sound is silent at 0.4 s and playing "steps_modern" at
        // 0.6 s.
        rnd.minTime = rnd.maxTime = 0.5f;
        Engine.Seconds(0.4f);
        Assert.DoesNotContain(sfx.AudioSourcesArray, s => s.isPlaying);
        Engine.Seconds(0.2f);
        Assert.Contains(sfx.AudioSourcesArray, s => s.isPlaying && s.clip.name == "steps_modern");
        rnd.enabled = false;
        sfx.HaltSoundAll();

        var npc = Add<Route>("npc");
        npc.gameObject.SetActive(false);
        var trg = Add<Trigger_PlaySound>("trg");
        trg.soundName = "door";
        trg.linkToNPC = npc;
        // While the linked NPC is inactive the trigger plays nothing. Without a link it plays.
        trg.OnTrigger();
        Assert.DoesNotContain(sfx.AudioSourcesArray, s => s.isPlaying);
        trg.linkToNPC = null;
        trg.OnTrigger();
        Assert.Contains(sfx.AudioSourcesArray, s => s.isPlaying);

        var radio = new GameObject("radio");
        var src = radio.AddComponent<AudioSource>();
        src.clip = Clip("radio");
        src.volume = 0.5f;
        radio.AddComponent<AudioVolumeSys>().type = AudioVolumeSys.VolumeType.Sfx;
        Engine.Frame();
        // The source's 0.5 is scaled by the 0.8 sound volume to 0.4.
        Assert.Equal(0.4f, src.volume, 4);
        DaynightMgr.GetInstance().SetDayState(DaynightMgr.DayState.Night);
        var radioRoom = Obj("radioRoom", null, false);
        radioRoom.AddComponent<RadioMusic>().musicTrack = Clip("radio");
        radioRoom.SetActive(true);
        // At night the radio room sets no room override. During the day, re-enabling it sets
        // "radio".
        Assert.Null(music.roomOverride);
        DaynightMgr.GetInstance().SetDayState(DaynightMgr.DayState.Day);
        radioRoom.SetActive(false);
        radioRoom.SetActive(true);
        Assert.Equal("radio", music.roomOverride.name);
    }
}
