/*
 * Chooses a footstep material name for a world position, based on the room binding's active
 * entries and the current season. The static lookup walks StaticRoomBinding.activeFootstepMats and
 * asks each entry whether the position applies, using either the inherited areas or a sibling
 * ActivationTrigger. The matching entry then picks a name from its season sets or falls back to
 * its default.
 */
using UnityEngine;

// For specific areas and specific seasons

public class FootstepMaterialSys : Area_Base {
	[System.Serializable]
	public class MaterialSet
	{
		public EnvironmentSeasonSys.Season season;
		public string materialName = string.Empty;
	}

	public string defaultMaterial = "carpet";
	public MaterialSet[] materialSets;

	/// <summary>
	/// Entries with their own areas win immediately in list order. The first applicable
	/// trigger-only entry is kept as a fallback. For example, with [A trigger-only applies, B areas
	/// applies], B's material is returned.
	/// </summary>
	public static string GetCurrentMaterialAtPosition(Vector3 pos)
	{
		if (!StaticRoomBinding.GetInstance())
		{
			// The text "null" is returned, not a null reference, both here and when nothing
			// matches.
			return "null";
		}

		int triggerMatch = -1;

		for (int i = 0; i < StaticRoomBinding.GetInstance().activeFootstepMats.Count; i++)
		{
			bool hasAreas = StaticRoomBinding.GetInstance().activeFootstepMats[i].areas.Length > 0;

			if (hasAreas)
			{
				if (StaticRoomBinding.GetInstance().activeFootstepMats[i].GetIsApplicable(pos))
				{
					return StaticRoomBinding.GetInstance().activeFootstepMats[i].GetMaterial();
				}
			}
			else if (triggerMatch < 0 && StaticRoomBinding.GetInstance().activeFootstepMats[i].GetIsApplicable(pos))
			{
				triggerMatch = i;
			}
		}

		if (triggerMatch >= 0)
		{
			return StaticRoomBinding.GetInstance().activeFootstepMats[triggerMatch].GetMaterial();
		}

		return "null";
	}

	ActivationTrigger actTrig;
	SetupActivation_Configurator configurator;

	public bool GetIsApplicable(Vector3 pos)
	{
		// Without its own areas, the sibling ActivationTrigger defines the region and is cached
		// once found. With neither, the entry never applies.
		if (areas.Length == 0)
		{
			if (!actTrig)
			{
				actTrig = GetComponent<ActivationTrigger>();
			}

			if (!actTrig)
			{
				return false;
			}

			return actTrig.CheckInside(pos);
		}
		else
		{
			return CheckInside(pos);
		}
	}

	public string GetMaterial()
	{
		// With no season sets, the configurator lookup is skipped entirely.
		if (materialSets.Length == 0)
		{
			return defaultMaterial;
		}

		var season = EnvironmentSeasonSys.Season.Normal;

		// The configurator is found by a scene search and cached. Without one, the season stays
		// Normal.
		if (!configurator)
		{
			configurator = FindObjectOfType<SetupActivation_Configurator>();
		}

		if (configurator)
		{
			season = configurator.setupSeason;
		}

		return GetMaterial(season);
	}

	public string GetMaterial(EnvironmentSeasonSys.Season season)
	{
		// The first set with a matching season wins. Later duplicates are never reached.
		for (int i = 0; i < materialSets.Length; i++)
		{
			if (materialSets[i].season == season)
			{
				return materialSets[i].materialName;
			}
		}

		return defaultMaterial;
	}
}
