using UnityEngine;

public class PowerMgr : MonoBehaviour {

    //This controls your ability to spawn stuff.
    //It's a resource system. The cost of spawning is controlled by your surrounding. As long as a single cross is standing upright somewhere in the area, this manager will make your mana very hard to build up, thus significanly increasing the cost of spawning in world interaction flies.

    private float _mana = 0;

    //the current amount of mana. It can be useless based on the area, it will in this case max out at a smaller value than 100%.
    //Also, cost of spawning flies scales relative to the mana.
    public float mana { get { return _mana; } set { _mana = Mathf.Clamp(value, 0, maxMana); } }

    //how fast we regain mana on our own
    public float manaRegenSpeed = 25;

    //maximum possible mana, duh
    public float maxMana = 100;

    bool CheckForCrosses()
    {
        for (int i = 0; i < powLimiters.Length; i++)
        {
            // Any active limiter makes this false before crosses are checked.
            if (powLimiters[i].gameObject.activeInHierarchy == true)
                return false;
        }

        for (int i = 0; i < crosses.Length; i ++)
        {
            if (crosses[i].gameObject.activeInHierarchy == false) //ignore inactive
                continue;

            if (crosses[i].isUpright == false) //ignore upturned
                continue;

            if ((transform.position - crosses[i].transform.position).magnitude > minDistanceFromCross)    //ignore if we're too far
                continue;
            return true;
        }
        return false;
    }

    //returns the fraction of active crosses that are turned down, or 1 if there are no active crosses
    float GetMaxManaFromCrosses()
    {
        int active = 0;
        int turnedDown = 0;
        for (int i = 0; i < crosses.Length; i ++)
        {
            if (crosses[i].gameObject.activeInHierarchy == false)
                continue;

            active ++;
            if (crosses[i].isUpright == true)
                continue;
            turnedDown ++;
        }

        if (active == 0) //prevent /0
            return 1;
        // The active count holds every active cross, turned or not, so this is a fraction from 0
        // to 1.
        return ((float)turnedDown / (float)active);
    }

    public int TurnedCrossesAmount()
    {
        int turnedDown = 0;
        for (int i = 0; i < crosses.Length; i ++)
        {
            if (crosses[i].gameObject.activeInHierarchy == false)
                continue;

            if (crosses[i].isUpright == true)
                continue;
            turnedDown ++;
        }
        return turnedDown;
    }
    private static PowerMgr instance = null;
    Trigger_RotateCross[] crosses;
    PowerLimiter[] powLimiters;
    float minDistanceFromCross = 5;
    float lastHeartbeatTime = 0;
    float heartbeatDelay = 1.0f;

    void Awake()
    {
        instance = this;
    }

    public static PowerMgr GetInstance()
    {
        return instance;
    }

    protected virtual void OnDestroy()
    {
        // This only clears the static if it still points to this manager.
        if (instance == this)
            instance = null;
    }
    
    void Start()
    {
        // FindObjectsOfTypeAll also returns inactive objects, which is why every loop checks
        // activeInHierarchy. The lists are gathered once here, so crosses spawned later are never
        // counted.
        crosses = Resources.FindObjectsOfTypeAll<Trigger_RotateCross>();
        powLimiters = Resources.FindObjectsOfTypeAll<PowerLimiter>();
        mana = 0;
    }

    void Update()
    {
        // A world-freezing menu stops both regen and heartbeat for that frame.
        if (MenuStacking.GetInstance().IsMenuOpen(MenuStacking.mask_WorldFreeze) == true)
            return;

        mana += manaRegenSpeed * Time.deltaTime;
        float crossFactor = GetMaxManaFromCrosses();
        // Regen runs first, then the cross ceiling is applied. With 3 active crosses and 1 turned,
        // mana stops at 33.3 of 100.
        mana = Mathf.Min(mana, crossFactor * maxMana);
        // The heartbeat plays at most once per heartbeatDelay, and only while an active cross
        // stays upright.
        if (crossFactor < 1.0f && Time.time > lastHeartbeatTime + heartbeatDelay)
        {
            lastHeartbeatTime = Time.time;
            if (AudioMgr.GetInstance())
                AudioMgr.GetInstance().PlaySound("heartbeat", false, 1);
        }
    }
}
