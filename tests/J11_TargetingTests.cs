/*
 * Checks the targeting manager: which target becomes current as the player walks, the bracketed
 * name label, inspect text before and after a switch to the used description, and recovery when
 * the current target is destroyed. Target builds a TargetingItem whose name, description and used
 * description are localization keys. Both tests place targets at x=1 and x=1.4, so walking right
 * with D reaches the nearer one first.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class J11_TargetingTests : EngineTest
{
    static TargetingItem Target(string name, Vector3 at, string description = "", string used = "")
    {
        var go = new GameObject(name);
        go.transform.position = at;
        var t = go.AddComponent<TargetingItem>();
        t.targetName = name;
        t.targetDescription = description;
        t.usedDescription = used;
        return t;
    }

    [Fact]
    public void J11_the_nearest_target_is_named_and_inspecting_shows_its_description_then_the_used_one()
    {
        TargetingItem near = null;
        Trigger_Inspect inspect = null;
        Trigger_ChangeDescriptionToUsed change = null;
        Game(() =>
        {
            // Only the near target has a description and a used description. The second target
            // exists only as the farther candidate.
            near = Target("ID0003", new Vector3(1, 0), "ID0001", "ID0002");
            Target("ID0001", new Vector3(1.4f, 0));
            inspect = near.gameObject.AddComponent<Trigger_Inspect>();
            change = Add<Trigger_ChangeDescriptionToUsed>("used");
            // Firing the change trigger acts on this inspect trigger, so the next inspect shows
            // the used description.
            change.target = inspect;
        });
        var tm = TargetingMgr.GetInstance();
        Engine.SetKeys(KeyCode.D);
        Assert.True(Engine.RunUntil(() => tm.GetCurrentTarget() == near.gameObject, 20));
        Engine.SetKeys();
        Engine.Frame();
        Assert.True(tm.ui_hook_targetText.gameObject.activeSelf);
        // The label shows the localized name wrapped in square brackets.
        Assert.Equal("[" + LocalizationSys.GetWithKey("ID0003") + "]", tm.ui_hook_targetText.text);

        var text = MessageMgr.GetInstance().msgTextFullscreen;
        inspect.gameObject.FireTrigger();
        Assert.True(MessageMgr.GetInstance().msgHostFullscreen.gameObject.activeSelf);
        // Inspect text is the name, a blank line, then the description. After the change fires,
        // the same inspect shows the used description instead.
        Assert.Equal(LocalizationSys.GetWithKey("ID0003") + "\n\n" + LocalizationSys.GetWithKey("ID0001"), text.text);
        change.gameObject.FireTrigger();
        inspect.gameObject.FireTrigger();
        Assert.Equal(LocalizationSys.GetWithKey("ID0003") + "\n\n" + LocalizationSys.GetWithKey("ID0002"), text.text);
    }

    [Fact]
    public void A_destroyed_target_is_dropped_at_once_for_the_next_one_ahead()
    {
        TargetingItem near = null, far = null;
        Game(() => { near = Target("ID0003", new Vector3(1, 0)); far = Target("ID0001", new Vector3(1.4f, 0)); });
        var tm = TargetingMgr.GetInstance();
        Engine.SetKeys(KeyCode.D);
        Assert.True(Engine.RunUntil(() => tm.GetCurrentTarget() == near.gameObject, 20));
        // The reference is kept because a destroyed Unity object compares equal to null, which is
        // what !gone tests.
        var gone = near.gameObject;
        // A zero timer destroys the target within five frames. On each of the next eight frames
        // the current target must be the far one.
        gone.AddComponent<TimedDestroy>().Timer = 0f;
        Assert.True(Engine.RunUntil(() => !gone, 5));
        for (int i = 0; i < 8; i++)
        {
            Engine.Frame();
            Assert.Same(far.gameObject, tm.GetCurrentTarget());
        }
    }
}
