/*
 * Covers CameraFollowing's follow, temporary target and zoom, the CameraFadeSys and
 * BlindfoldFadeSys fades, and day and night switching. It also covers the retro camera and retro
 * night options read from PlayerPrefs before World. World starts a new game and caches the camera,
 * day-night and saving singletons for the tests. At and Size read the camera's position and
 * orthographic size.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class J27_CameraTests : EngineTest
{
    CameraFollowing cam;
    DaynightMgr daynight;
    GameObject player;
    SavingManager saving;

    /// <summary>The host's game scene after New game.</summary>
    void World()
    {
        player = Game();
        (cam, daynight, saving) = (CameraFollowing.GetInstance(), DaynightMgr.GetInstance(), SavingManager.GetInstance());
    }

    Vector3 At { get { return cam.transform.position; } }
    float Size { get { return cam.GetComponent<Camera>().orthographicSize; } }

    [Fact]
    public void J27_camera_follows_the_player_and_a_temporary_target_zooms_fades_and_switches_day_and_night()
    {
        World();
        // At start the camera sits on the player, 10 units back along z.
        Assert.True(At == player.transform.position - Vector3.forward * 10f);
        Engine.SetKeys(KeyCode.D);
        Engine.Seconds(0.5f);
        Engine.SetKeys();
        Assert.True(player.transform.position.x > 1f);
        Engine.Seconds(1f);
        // Once the player stops, the camera catches up in x to two decimals.
        Assert.Equal(player.transform.position.x, At.x, 2);

        var target = new GameObject("victim").transform;
        target.position = player.transform.position + new Vector3(0, 4, 0);
        // The temporary target lasts 1 s. At 0.5 s the camera is near it, and by 1.1 s the follow
        // target is the player again.
        cam.SetTargetFor(target, 1f);
        Engine.Seconds(0.5f);
        Assert.True(cam.HasTemporaryTarget);
        Assert.True(At.y > 3f);
        Engine.Seconds(0.6f);
        Assert.Same(player.transform, cam.TargetAccessor);

        // At the halfway point the size is expected between 2 and 2.2. After 1.1 s it is back at
        // the default 5 and zooming has ended.
        cam.ZoomToTarget(2f, 1f);
        Engine.Seconds(0.5f);
        Assert.InRange(Size, 2f, 2.2f);
        Engine.Seconds(0.6f);
        Assert.Equal(5f, Size);
        Assert.False(cam.IsZooming());

        bool faded = false;
        // The 0.5 s fade plus the 0.2 s end freeze puts the callback after 0.6 s and by 0.8 s.
        CameraFadeSys.GetInstance().Fade(new CameraFadeSys.ParamData { duration = 0.5f, endFreezeDuration = 0.2f, callback = () => faded = true });
        Engine.Seconds(0.6f);
        Assert.False(faded);
        Engine.Seconds(0.2f);
        Assert.True(faded);
        bool chained = false;
        // A callback may start another fade. Both 0.2 s fades finish within 0.6 s.
        CameraFadeSys.GetInstance().Fade(new CameraFadeSys.ParamData { duration = 0.2f, callback = () => CameraFadeSys.GetInstance().Fade(new CameraFadeSys.ParamData { duration = 0.2f, callback = () => chained = true }) });
        Engine.Seconds(0.6f);
        Assert.True(chained);

        var blind = BlindfoldFadeSys.GetInstance();
        // At 1.2 s the blindfold is in phase 1 with the music volume at 0. It is over by 2.6 s.
        blind.StartFade();
        Engine.Seconds(1.2f);
        Assert.Equal(1, blind.CurrentPhase);
        Assert.Equal(0f, InGameMusicSys.GetInstance().MusicAudioSource.volume);
        Engine.Seconds(1.4f);
        Assert.False(blind.IsInProgress);

        // A night setup enables night lightmapping and its mask canvas. A day setup hides the mask
        // and leaves no children on the camera.
        daynight.ChooseDay("Setup005_night");
        Engine.Frame();
        Assert.True(daynight.nightLightmappingMgr.IsEnabled);
        Assert.True(daynight.nightLightmappingMgr.uiNightmaskCanvas.gameObject.activeSelf);
        daynight.ChooseDay("Setup002");
        Engine.Frame();
        Assert.False(daynight.nightLightmappingMgr.uiNightmaskCanvas.gameObject.activeSelf);
        Assert.Equal(0, cam.transform.childCount);
    }

    [Fact]
    public void Camera_target_ends_when_hidden_or_on_load_and_retro_camera_snaps_and_steps_the_zoom()
    {
        PlayerPrefs.SetInt("set_retroCamera", 1);
        World();
        var target = new GameObject("victim");
        cam.SetTargetFor(target.transform, 10f);
        Engine.Frame();
        // A hidden or a destroyed temporary target both hand the camera back to the player.
        target.SetActive(false);
        Engine.Frame();
        Assert.Same(player.transform, cam.TargetAccessor);
        target = new GameObject("gone");
        cam.SetTargetFor(target.transform, 10f);
        Engine.Frame();
        Object.Destroy(target);
        Engine.Frames(2);
        Assert.Same(player.transform, cam.TargetAccessor);

        cam.SetTargetFor(new GameObject("other").transform, 10f);
        var file = SaveFileMgr.GetQuicksaveFilename();
        saving.Save(file);
        // Loading a save drops the temporary target.
        saving.Load(file);
        Assert.Same(player.transform, cam.TargetAccessor);
        Assert.False(cam.HasTemporaryTarget);

        // Without tethered following the camera snaps in one frame to (7,1,-10).
        cam.useTetheredFollowing = false;
        player.transform.position = new Vector3(7, 1, 0);
        Engine.Frame();
        Assert.True(At == new Vector3(7, 1, -10));

        // In retro mode, 0.7 s of a 2 s zoom gives Lerp(5,1,0.25) = 4, not the 0.35 point.
        // ResetZoom restores 5 at once.
        cam.ZoomToTarget(1f, 2f, null, false);
        Engine.Seconds(0.7f);
        Assert.Equal(Mathf.Lerp(5f, 1f, 0.25f), Size);
        cam.ResetZoom();
        Assert.Equal(5f, Size);
        Assert.False(cam.IsZooming());

        var blind = BlindfoldFadeSys.GetInstance();
        // The override gives a total of 0.5 s for the next fade only. Afterwards the total is back
        // to 2.5 s.
        blind.SetSettingsOverrideForNextFade(0.2f, 0.1f);
        Assert.Equal(0.5f, blind.TotalDuration);
        blind.StartFade(false);
        Engine.Seconds(0.6f);
        Assert.False(blind.IsInProgress);
        Assert.Equal(2.5f, blind.TotalDuration);
    }

    [Fact]
    public void Night_switches_sprites_and_densities_and_the_retro_night_sets_the_effect()
    {
        PlayerPrefs.SetInt("set_retroNight", 1);
        World();
        daynight.currentState = DaynightMgr.DayState.Day;
        var flash = player.GetComponent<Flashlight_Controller>().flashlightObj;
        var lamp = new GameObject("lamp", typeof(SpriteRenderer));
        var swap = lamp.AddComponent<SetSpriteBasedOnNight>();
        swap.nightSpr = new Sprite { name = "lamp_night" };
        lamp.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "lamp_day" };
        var fader = lamp.AddComponent<NightFaderSys>();
        var alpha = lamp.AddComponent<SprAlphaFromNightlevelSys>();
        alpha.flip = true;
        // During the day the lamp keeps its day sprite and the flashlight is fully opaque.
        Engine.Frame();
        Assert.Equal("lamp_day", lamp.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1f, flash.GetComponent<SpriteRenderer>().color.a);

        daynight.currentState = DaynightMgr.DayState.Night;
        var trg = Add<Trigger_FadeNightDensity>("fade");
        trg.fadeSys = fader;
        trg.amount = 0.2f;
        // A relative 0.2 at night gives the flashlight alpha 0.7. The flipped lamp gets 0.3, that
        // is 1 minus 0.7.
        trg.OnTrigger();
        Engine.Frame();
        Assert.Equal("lamp_night", lamp.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0.7f, flash.GetComponent<SpriteRenderer>().color.a, 4);
        Assert.Equal(0.3f, lamp.GetComponent<SpriteRenderer>().color.a, 4);
        // With relative off, 0.2 is applied as the absolute alpha. Disabling the fader restores 1.
        trg.relative = false;
        trg.OnTrigger();
        Engine.Frame();
        Assert.Equal(0.2f, flash.GetComponent<SpriteRenderer>().color.a, 4);
        fader.enabled = false;
        Assert.Equal(1f, flash.GetComponent<SpriteRenderer>().color.a);

        Engine.Frame();
        var night = daynight.nightLightmappingMgr;
        // With retro night, a rendered image sets darkness to 0 and the threshold to
        // night_retro_post_threshold.
        Engine.Send(night, "OnRenderImage", new object[] { new RenderTexture(1, 1, 0), new RenderTexture(1, 1, 0) });
        Assert.Equal(0f, night.nightDarkness);
        Assert.Equal(night.night_retro_post_threshold, night.threshold);

        var roomA = Obj("nightRoomA");
        roomA.AddComponent<RoomNightForceSys>();
        var roomB = Obj("nightRoomB", null, false);
        roomB.AddComponent<RoomNightForceSys>();
        Engine.Frame();
        roomA.SetActive(false);
        roomB.SetActive(true);
        Engine.Frame();
        // After the room switch the threshold is forced to 1. The next render resets it to the
        // retro threshold.
        night.threshold = 1f;
        Engine.Send(night, "OnRenderImage", new object[] { new RenderTexture(1, 1, 0), new RenderTexture(1, 1, 0) });
        Assert.Equal(night.night_retro_post_threshold, night.threshold);
    }
}
