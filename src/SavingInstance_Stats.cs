/*
 * Takes a snapshot of the player statistics held by a sibling JournalMgr and turns it into save
 * data. SaveData_Stats carries sixteen scalar counters and distances, plus three bool arrays and
 * one string array. Each array is flattened into a count key and one key per element.
 * SavingInstance_Stats fills every field from journalMgr.stats in Save and hands the result to
 * Serialize.
 */
using UnityEngine;
using System.Runtime.Serialization;


[System.Serializable]
public class SaveData_Stats : ISerializable
{
	/// <summary>
	/// Every field is stored under a key string equal to its own name, so renaming a field without
	/// keeping its key breaks reading of older saves.
	/// </summary>
	public float distanceLegs;
	public float distanceTri;
	public float telekinesisDistance;
	public int itemsComb;
	public int itemsCol;
	public int timesSpot;
	public int minPlayed;
	public int hourPlayed;
	public int mindCons;
	public int picsTaken;
	public int confuses;
	public int combusts;
	public int telekinesisCount;
	public int failures;
	public bool[] pagesRead;
	public int spottings;
	public int shooting;
	public bool[] sinks;
	public bool[] stairCycling;
	public string[] speakers;

    /// <summary>
    /// Rebuilds the object from named keys. Lookup is by name, so write order does not matter, but
    /// every key read here must exist or GetValue throws.
    /// </summary>
    public SaveData_Stats(SerializationInfo info, StreamingContext context)
    {
		distanceLegs = (float)info.GetValue("distanceLegs", typeof(float));
		distanceTri = (float)info.GetValue("distanceTri", typeof(float));
		telekinesisDistance = (float)info.GetValue("telekinesisDistance", typeof(float));
		itemsComb = (int)info.GetValue("itemsComb", typeof(int));
		itemsCol = (int)info.GetValue("itemsCol", typeof(int));
		timesSpot = (int)info.GetValue("timesSpot", typeof(int));
		minPlayed = (int)info.GetValue("minPlayed", typeof(int));
		hourPlayed = (int)info.GetValue("hourPlayed", typeof(int));
		mindCons = (int)info.GetValue("mindCons", typeof(int));
		picsTaken = (int)info.GetValue("picsTaken", typeof(int));
		confuses = (int)info.GetValue("confuses", typeof(int));
		combusts = (int)info.GetValue("combusts", typeof(int));
		telekinesisCount = (int)info.GetValue("telekinesisCount", typeof(int));
		failures = (int)info.GetValue("failures", typeof(int));

        {
            // Each array is read back by taking its element count first, then keys built from the
            // name plus an index. A count of 3 reads pagesRead_0, pagesRead_1 and pagesRead_2. A
            // count of 0 gives an empty array, not null.
            int count = (int)info.GetValue("pagesRead_Count", typeof(int));
            pagesRead = new bool[count];

            for(int i = 0; i < pagesRead.Length; ++i)
            {
        	    pagesRead[i] = (bool)info.GetValue("pagesRead_" + i, typeof(bool));
            }
        }

		spottings = (int)info.GetValue("spottings", typeof(int));
		shooting = (int)info.GetValue("shooting", typeof(int));

        {
            // The same count-then-index scheme is used for sinks, stairCycling and speakers. Each
            // sits in its own block so the local name count can be reused.
            int count = (int)info.GetValue("sinks_Count", typeof(int));
            sinks = new bool[count];

            for(int i = 0; i < sinks.Length; ++i)
            {
        	    sinks[i] = (bool)info.GetValue("sinks_" + i, typeof(bool));
            }
        }

        {
            int count = (int)info.GetValue("stairCycling_Count", typeof(int));
            stairCycling = new bool[count];

            for(int i = 0; i < stairCycling.Length; ++i)
            {
        	    stairCycling[i] = (bool)info.GetValue("stairCycling_" + i, typeof(bool));
            }
        }

        {
            int count = (int)info.GetValue("speakers_Count", typeof(int));
            speakers = new string[count];

            for(int i = 0; i < speakers.Length; ++i)
            {
        	    speakers[i] = (string)info.GetValue("speakers_" + i, typeof(string));
            }
        }

    }

    public SaveData_Stats() {}

    /// <summary>
    /// Mirrors the constructor key for key. A new field has to be added in both places with the
    /// same key string.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
		info.AddValue("distanceLegs", distanceLegs);
		info.AddValue("distanceTri", distanceTri);
		info.AddValue("telekinesisDistance", telekinesisDistance);
		info.AddValue("itemsComb", itemsComb);
		info.AddValue("itemsCol", itemsCol);
		info.AddValue("timesSpot", timesSpot);
		info.AddValue("minPlayed", minPlayed);
		info.AddValue("hourPlayed", hourPlayed);
		info.AddValue("mindCons", mindCons);
		info.AddValue("picsTaken", picsTaken);
		info.AddValue("confuses", confuses);
		info.AddValue("combusts", combusts);
		info.AddValue("telekinesisCount", telekinesisCount);
		info.AddValue("failures", failures);

        {
            // Reads .Length, so pagesRead, sinks, stairCycling and speakers must all be non-null
            // before serializing.
            info.AddValue("pagesRead_Count", pagesRead.Length);

            for(int i = 0; i < pagesRead.Length; ++i)
            {
        	    // Element keys are built from the index, so element 2 of pagesRead is stored under
        	    // pagesRead_2.
        	    info.AddValue("pagesRead_" + i, pagesRead[i]);
            }
        }

		info.AddValue("spottings", spottings);
		info.AddValue("shooting", shooting);

        {
            info.AddValue("sinks_Count", sinks.Length);

            for(int i = 0; i < sinks.Length; ++i)
            {
        	    info.AddValue("sinks_" + i, sinks[i]);
            }
        }

        {
            info.AddValue("stairCycling_Count", stairCycling.Length);

            for(int i = 0; i < stairCycling.Length; ++i)
            {
        	    info.AddValue("stairCycling_" + i, stairCycling[i]);
            }
        }

        {
            info.AddValue("speakers_Count", speakers.Length);

            for(int i = 0; i < speakers.Length; ++i)
            {
        	    info.AddValue("speakers_" + i, speakers[i]);
            }
        }
	}
}

public class SavingInstance_Stats : SavingInstance_Base
{
    public override string Save()
    {
        SaveData_Stats saveData = new SaveData_Stats();

        JournalMgr journalMgr = GetComponent<JournalMgr>();

        saveData.distanceLegs = journalMgr.stats.distanceTravelledOnFoot;
        saveData.distanceTri = journalMgr.stats.distanceTravelledOnTricycle;
        saveData.telekinesisDistance = journalMgr.stats.telekinesisDistance;
        saveData.itemsComb = journalMgr.stats.itemsCombined;
        saveData.itemsCol = journalMgr.stats.itemsCollected;
        saveData.timesSpot = journalMgr.stats.timesSpotted;
        // Minutes and hours are stored as two separate ints, exactly as the stats object holds
        // them, with no conversion between them.
        saveData.minPlayed = journalMgr.stats.minutesPlayed;
        saveData.hourPlayed = journalMgr.stats.hoursPlayed;
        saveData.mindCons = journalMgr.stats.mindcontrols;
        saveData.picsTaken = journalMgr.stats.picturesTaken;
        saveData.confuses = journalMgr.stats.confuses;
        saveData.combusts = journalMgr.stats.combusts;
        saveData.telekinesisCount = journalMgr.stats.telekinesisCount;
        saveData.failures = journalMgr.stats.failures;
        saveData.pagesRead = journalMgr.stats.finishedJournalPage;
        saveData.spottings = journalMgr.stats.spottings;
        saveData.shooting = journalMgr.stats.shooting;
        saveData.sinks = journalMgr.stats.sinksUsed;
        saveData.stairCycling = journalMgr.stats.stairsCycled;
        // peopleSpokenTo is turned into an array with ToArray so it fits the string[] field and
        // the count-and-index key scheme.
        saveData.speakers = journalMgr.stats.peopleSpokenTo.ToArray();

        return Serialize(saveData);
    }

    public override void Load(string data)
    {

    }
}
