/*
 * Turns held movement buttons from the input manager into UI move events sent to the event
 * system's selected object, repeating at most every 0.2 seconds while held. The event system is
 * found lazily and cached.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EvSysMovementKeyNavigation : MonoBehaviour
{
    /// <summary>
    /// Unscaled time after which the next move may fire; starting at -1 lets the first press act at
    /// once.
    /// </summary>
    private float canUseAgain = -1;
    private float useDelay = 0.2f;
    EventSystem _evSys;
    EventSystem CurEvSys
    {
        get
        {
            if (!_evSys)
            {
                _evSys = GameObject.FindObjectOfType<EventSystem>();
            }
            return _evSys;
        }
    }

    MoveDirection GetMovDir(Vector2 v)
    {
        float threshold = 0.1f;
        // Horizontal input wins over vertical, so a vector of (1, -1) gives Right.
        if (v.x < -threshold)
        {
            return MoveDirection.Left;
        }
        else if (v.x > threshold)
        {
            return MoveDirection.Right;
        }
        // Negative y maps to Up because Update decrements y for the Move Up button.
        if (v.y < -threshold)
        {
            return MoveDirection.Up;
        }
        else if (v.y > threshold)
        {
            return MoveDirection.Down;
        }
        return MoveDirection.None;
    }

    // Update is called once per frame
    void Update()
    {
        if (CurEvSys && Time.unscaledTime > canUseAgain)
        {
            // Buttons reserved by the input manager are skipped, and opposite buttons held
            // together cancel to zero, so no event is sent.
            Vector2 v = new Vector3(0, 0);
            if (InputManager.GetInstance() != null)
            {
                if (InputManager.GetInstance().GetButton("Move Right") && !InputManager.GetInstance().IsReservedButton("Move Right"))
                {
                    ++v.x;
                }
                if (InputManager.GetInstance().GetButton("Move Left") && !InputManager.GetInstance().IsReservedButton("Move Left"))
                {
                    --v.x;
                }
                if (InputManager.GetInstance().GetButton("Move Up") && !InputManager.GetInstance().IsReservedButton("Move Up"))
                {
                    --v.y;
                }
                if (InputManager.GetInstance().GetButton("Move Down") && !InputManager.GetInstance().IsReservedButton("Move Down"))
                {
                    ++v.y;
                }
            }
            if (v.magnitude > 0)
            {
                var data = new AxisEventData(CurEvSys);
                data.moveVector = v;
                data.moveDir = GetMovDir(v);
                ExecuteEvents.Execute(CurEvSys.currentSelectedGameObject, data, ExecuteEvents.moveHandler);
                // Using unscaled time keeps the repeat delay running even when the time scale is
                // zero.
                canUseAgain = Time.unscaledTime + useDelay;
            }
        }
    }
}
