/*
 * Keeps one scene-wide instance that turns a night lightmapping manager on or off according to a
 * day state. ChooseDay maps a name to Night or Day, and SetDayState applies the state. Update
 * applies currentState again whenever it differs from lastState, then records it.
 */
using UnityEngine;

public class DaynightMgr : MonoBehaviour {

    public enum DayState
    {
        None = 0,
        Day = 1,
        Night = 2,
    }

    private static DaynightMgr instance;

    public RTT_NightMgr nightLightmappingMgr;

    public DayState currentState;
    public DayState lastState;

    // Use this for initialization
    private void Awake()
    {
        // A second instance destroys only this component, not its GameObject.
        if (instance != null) { Destroy(this); return; }
        instance = this;

    }


 

    public void ChooseDay(string name)
    {
        // A name containing any of the three substrings selects Night. For example, "Setup001"
        // gives Night, "Setup010" also gives Night through "10", and "Setup002" gives Day.
        if (name.Contains("5_night") || name.Contains("10") || name.Contains("Setup001") )
        {
            SetDayState(DayState.Night);
        }
        else
        {
            SetDayState(DayState.Day);
        }
    }



    /// <summary>
    /// Singleton "getter"
    /// </summary>
    public static DaynightMgr GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<DaynightMgr>();
        }
        return instance;
    }

    protected virtual void OnDestroy()
    {
        if (instance == this) instance = null;
    }


    public void SetDayState(DayState stat)
    {
        currentState = stat;
        switch (stat)
        {
            // None is handled the same way as Day.
            case DayState.None:
            case DayState.Day:
                nightLightmappingMgr.Disable();
                break;
            case DayState.Night:
                nightLightmappingMgr.Activate();
                break;
        }
    }

    private void Update()
    {
        if (currentState != lastState)
        {
            SetDayState(currentState);
            lastState = currentState;
        }
    }
}
