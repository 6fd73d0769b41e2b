/*
 * Checks the trigger plumbing: TriggerMgr zones firing on entry or on Use, delayed relays,
 * FireTrigger's lookup of methods by name, checker gates, one-shot zones, and triggers driven by
 * start, timers, collisions and loading a save. FireTrigger calls the named public method on the
 * object's components. The small components here give the tests a call counter, an overloaded
 * method and a gate they can switch.
 */
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class TrgRecorder : MonoBehaviour
{
    public int fired, ended;
    public void OnTrigger() { fired++; }
    public void CutsceneEnd() { ended++; }
}

/// <summary>
/// Two public OnTrigger methods make a lookup by name alone match both.
/// </summary>
public class TrgOverloaded : MonoBehaviour
{
    public void OnTrigger() { }
    public void OnTrigger(int times) { }
}

/// <summary>
/// A checker whose answer the test sets directly.
/// </summary>
public class TrgGate : Checker_Base
{
    public bool allow;
    public override bool CheckAllowed() { return allow; }
}

public class J22_TriggersTests : EngineTest
{
    static TriggerMgr Zone(GameObject go)
    {
        var z = go.AddComponent<TriggerMgr>();
        // The area spans (-1,1) to (1,-1) around the object, so a player at the origin is inside
        // and one at (4,4) is not.
        z.areas = new[] { new ActivationTrigger.ActTrigger { min = new Vector3(-1, 1, 0), max = new Vector3(1, -1, 0) } };
        return z;
    }

    [Fact]
    public void J22_zone_fires_its_triggers_with_use_and_chains_in_time()
    {
        var player = Game(new Vector3(4, 4));
        var door = Make("Door");
        var lamp = Make("Lamp");
        lamp.SetActive(false);
        var later = Make("Later", typeof(Trigger_ActivateObjects));
        later.GetComponent<Trigger_ActivateObjects>().objectList = new[] { lamp };
        var delayed = Make("Relay", typeof(Trigger_DelayedCallOther)).GetComponent<Trigger_DelayedCallOther>();
        delayed.targetObj = later;
        delayed.delay = 1f;
        var zoneGo = Make("Zone");
        Zone(zoneGo).requireUseButtonToActivate = true;
        var off = zoneGo.AddComponent<Trigger_ActivateObjects>();
        off.objectList = new[] { door };
        off.setTo = false;
        zoneGo.AddComponent<Trigger_FireOther>().target = delayed.gameObject;

        Engine.SetKeys(KeyCode.E);
        Engine.Frames(3);
        // Use while outside the zone does nothing.
        Assert.True(door.activeSelf);
        Engine.SetKeys();
        player.transform.position = Vector3.zero;
        Engine.Frames(3);
        // Inside but without Use still does nothing, because the zone requires the Use button.
        Assert.True(door.activeSelf);
        Engine.SetKeys(KeyCode.E);
        Engine.Frame();
        Engine.SetKeys();
        // Use inside deactivates the door and fires the relay.
        Assert.False(door.activeSelf);
        Engine.Seconds(0.5f);
        Assert.False(lamp.activeSelf);
        Engine.Seconds(0.6f);
        // The relay's 1 s delay: the lamp is still off at 0.5 s and on by 1.1 s.
        Assert.True(lamp.activeSelf);
    }

    [Fact]
    public void Trigger_names_reach_every_public_method_and_report_missing_or_ambiguous_ones()
    {
        var go = Make("Target", typeof(TrgRecorder), typeof(Trigger_ActivateComponents));
        var other = Make("Other", typeof(TrgRecorder));
        go.GetComponent<Trigger_ActivateComponents>().components = new MonoBehaviour[] { other.GetComponent<TrgRecorder>() };
        go.GetComponent<Trigger_ActivateComponents>().setTo = false;
        // With no name, OnTrigger is called on every component of the object that has it. Here
        // that is the recorder and Trigger_ActivateComponents, which disables the other object's
        // recorder.
        go.FireTrigger();
        go.FireTrigger();
        Assert.Equal(2, go.GetComponent<TrgRecorder>().fired);
        Assert.False(other.GetComponent<TrgRecorder>().enabled);

        go.FireTrigger("NoSuchMethod");
        Assert.Contains(Logged, l => l.Contains("No applicable methods to call of name: NoSuchMethod"));

        var twice = Make("Twice", typeof(TrgOverloaded));
        // Overloaded OnTrigger methods make the call ambiguous, and the exception is not caught.
        Assert.Throws<AmbiguousMatchException>(() => twice.FireTrigger());
    }

    [Fact]
    public void Zone_waits_for_every_checker_its_delay_and_fires_once_where_asked()
    {
        Game();
        // Fields are set inside the scene block so the components start with them in place.
        Engine.BeginScene();
        var zoneGo = Make("Zone", typeof(TrgRecorder), typeof(TrgGate), typeof(TrgGate));
        var zone = Zone(zoneGo);
        zone.useDelayedTriggering = true;
        zone.delayedCallingDuration = 1f;
        zone.singleActivationOnly = true;
        var gates = zoneGo.GetComponents<TrgGate>();
        gates[0].allow = true;
        Engine.EndScene();
        var rec = zoneGo.GetComponent<TrgRecorder>();

        Engine.Seconds(2f);
        Assert.Equal(0, rec.fired);
        // With only one of the two gates open, nothing fires and the zone stays enabled.
        Assert.True(zone.enabled);

        gates[1].allow = true;
        Engine.Seconds(0.9f);
        // 0.9 s is still inside the 1 s delay.
        Assert.Equal(0, rec.fired);
        Engine.Seconds(1.5f);
        Assert.Equal(1, rec.fired);
        // Fired exactly once, and singleActivationOnly then disables the zone.
        Assert.False(zone.enabled);
    }

    [Fact]
    public void Start_timed_and_contact_triggers_act_at_their_moments()
    {
        // A minimal scene without Game(): only the objects these triggers need.
        Engine.BeginScene();
        Make("MenuStacking", typeof(MenuStacking));
        Scenes.AddInputManager(new GameObject("InputManager"));
        var onStart = Make("OnStart", typeof(TrgRecorder), typeof(FireTriggerOnStart));
        onStart.GetComponent<FireTriggerOnStart>().delay = 0.5f;
        var timed = Make("Smoke", typeof(TimedDestroy));
        timed.GetComponent<TimedDestroy>().Timer = 1f;
        var hint = Make("Hint", typeof(TimedDisable));
        hint.GetComponent<TimedDisable>().disableOnSkip = false;
        var bump = Make("Bump", typeof(TrgRecorder), typeof(OnCollisionTrigger));
        bump.GetComponent<OnCollisionTrigger>().once = true;
        var wall = Make("Wall", typeof(TrgRecorder), typeof(TriggerOnNativeCollision));
        var saves = Scenes.AddSavingManager(new GameObject("SavingManager"));
        var loot = Make("Loot", typeof(DestroyOnLoad));
        var spark = Make("Spark", typeof(DestroyOnPreLoad));
        Engine.EndScene();
        var rec = onStart.GetComponent<TrgRecorder>();
        Engine.Frame();
        // TimedDisable starts inactive and becomes active when armed.
        Assert.False(hint.activeSelf);
        hint.GetComponent<TimedDisable>().Arm(0.5f);
        Assert.True(hint.activeSelf);
        Assert.Equal(0, rec.fired);
        Engine.Seconds(0.6f);
        // At 0.6 s the 0.5 s start delay has passed, and the armed hint has switched itself off.
        Assert.Equal(1, rec.fired);
        Assert.False(hint.activeSelf);
        Assert.True(timed);
        Engine.Seconds(0.6f);
        // The Unity object compares as false once destroyed: alive at about 0.6 s, gone after 1.2
        // s of its 1 s timer.
        Assert.False(timed);

        bump.AddComponent<BoxCollider2D>().isTrigger = true;
        wall.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector3(3, 0);
        var plain = Obj("Stone", null, true, -3, 3);
        var special = Obj("Ball", null, true, 3, 3);
        special.layer = LayerMask.NameToLayer("SpecialObject");
        foreach (var body in new[] { plain, special }) { body.AddComponent<CircleCollider2D>(); body.AddComponent<Rigidbody2D>(); }
        // A body moved onto a place for a frame and back: the physics step finds the contact.
        void Touch(GameObject body, GameObject place) { var from = body.transform.position; body.transform.position = place.transform.position; Engine.Frame(); body.transform.position = from; Engine.Frame(); }
        Touch(plain, bump);
        Touch(special, bump);
        Touch(special, bump);
        // Three contacts, and once limits the trigger collider to a single call.
        Assert.Equal(1, bump.GetComponent<TrgRecorder>().fired);

        // Only this collider's contacts count for the wall.
        wall.GetComponent<TriggerOnNativeCollision>().target = special.GetComponent<Collider2D>();
        Touch(plain, wall);
        Touch(special, wall);
        Touch(special, wall);
        // The plain body is ignored, and a second contact right after the first does not count.
        Assert.Equal(1, wall.GetComponent<TrgRecorder>().fired);
        Engine.Seconds(0.6f);
        Touch(special, wall);
        // After a 0.6 s wait, contact counts again.
        Assert.Equal(2, wall.GetComponent<TrgRecorder>().fired);

        var file = System.IO.Path.Combine(Persistent, "save.xml");
        System.IO.Directory.CreateDirectory(Persistent);
        System.IO.File.WriteAllText(file, "<root/>");
        // Loading a save destroys both the DestroyOnLoad and the DestroyOnPreLoad objects.
        saves.Load(file, true);
        Engine.Frame();
        Assert.False(loot);
        Assert.False(spark);
    }
}
