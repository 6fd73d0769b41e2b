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

	public static string GetCurrentMaterialAtPosition(Vector3 pos)
	{
		// "null" is returned as a material name when nothing applies.
		if (!StaticRoomBinding.GetInstance())
		{
			return "null";
		}

		int curAct = -1;

		// The first match that has areas returns at once; a trigger-based match is used only when
		// no area-based one is found.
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
			else if (curAct < 0 && StaticRoomBinding.GetInstance().activeFootstepMats[i].GetIsApplicable(pos))
			{
				curAct = i;
			}
		}

		if (curAct >= 0)
		{
			return StaticRoomBinding.GetInstance().activeFootstepMats[curAct].GetMaterial();
		}

		return "null";
	}

	ActivationTrigger actTrig;
	SetupActivation_Configurator confi;

	/// <summary>
	/// Without areas it uses the ActivationTrigger on the same object, cached after the first
	/// lookup; with none, it never applies.
	/// </summary>
	public bool GetIsApplicable(Vector3 pos)
	{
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
		if (materialSets.Length == 0)
		{
			return defaultMaterial;
		}

		// Normal season is used when no configurator exists.
		var curSea = EnvironmentSeasonSys.Season.Normal;

		if (!confi)
		{
			confi = FindObjectOfType<SetupActivation_Configurator>();
		}

		if (confi)
		{
			curSea = confi.setupSeason;
		}

		return GetMaterial(curSea);
	}

	/// <summary>
	/// The first set for the season wins; with none, defaultMaterial is returned.
	/// </summary>
	public string GetMaterial(EnvironmentSeasonSys.Season curSea)
	{
		for (int i = 0; i < materialSets.Length; i++)
		{
			if (materialSets[i].season == curSea)
			{
				return materialSets[i].materialName;
			}
		}

		return defaultMaterial;
	}
}
