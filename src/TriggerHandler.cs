/*
 * Provides the FireTrigger extension, which calls a named public method (OnTrigger by default)
 * through reflection on every MonoBehaviour of a game object. Results are cached by instance ID
 * and method name, so repeated firings reuse the found methods and hosts without scanning the
 * components again. The cache is emptied only by ClearCache, so components added to or removed
 * from an object after its first firing are not picked up before then.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using System.Reflection;
using Debug = UnityEngine.Debug;

public static class TriggerHandler
{
	static bool report_cacheSize = false;
	static bool report_noMethods = true;

	private class TriggerData
	{
		public List<MethodInfo> methods = new List<MethodInfo>();
		public List<MonoBehaviour> hosts = new List<MonoBehaviour>();
		
		public void Call()
		{
			for (int i = 0; i < methods.Count; i ++)
			{
				if (methods[i] != null)
					methods[i].Invoke(hosts[i], null);
			}
		}
	}
	
	static Dictionary<int, Dictionary<string, TriggerData>> cacheData = new Dictionary<int, Dictionary<string, TriggerData>>();

	static void ReportCacheSize()
	{
		if (!report_cacheSize) return;
		
		Debug.Log("Trigger cache count: " + cacheData.Count);
	}
	
	static void ReportNoTriggerMethods(GameObject go, string met)
	{
		if (!report_noMethods) return;
		
		Debug.LogWarning("No applicable methods to call of name: " + met + " on game object " + go.name);
	}
	
	public static void ClearCache()
	{
		cacheData.Clear();
	}

	public static void FireTrigger(this GameObject go, string trigNam = "OnTrigger", bool reportNoMethods = true, bool cache = true)
	{
		int goID = go.GetInstanceID();
		int cacheState = 0; // 0 = dont cache, 1 = exists and dupe, 2 = dont exist but cache
		if (cache)
		{
			if (cacheData.ContainsKey(goID))
			{
				if (cacheData[goID].ContainsKey(trigNam))
				{
					cacheData[goID][trigNam].Call();
					ReportCacheSize();
					return;
				}
				
				// object was cached, but the trigger method wasn't
				cacheState = 1;
			}
			else
			{
				// otherwise, the object wasn't even cached
				cacheState = 2;
			}
		}
		
		
		MonoBehaviour[] allScripts = go.GetComponents<MonoBehaviour>();
		
		TriggerData found = new TriggerData();
		
		for (int i = 0; i < allScripts.Length; i ++)
		{
			Type scriptType = allScripts[i].GetType();
			
			// GetMethod with only a name finds public instance or static methods, including
			// inherited ones, and throws AmbiguousMatchException if the name is overloaded.
			MethodInfo methInfo = scriptType.GetMethod(trigNam);
			if (methInfo != null)
			{
				found.methods.Add(methInfo);
				found.hosts.Add(allScripts[i]);
			}
		}
		
		// No methods found : either a nonexistent method, or MAYBE a miscellaneous trigger
		if (reportNoMethods && found.methods.Count == 0)
		{
			ReportNoTriggerMethods(go, trigNam);
		}
		
		// An empty result is cached too, so a missing method is reported only on the first firing
		// for that object and name.
		if (cacheState > 0)
		{
			if (cacheState == 2)
				cacheData.Add(goID, new Dictionary<string, TriggerData>());
				
			cacheData[goID].Add(trigNam, found);
		}
		
		found.Call();
		
		ReportCacheSize();
	}
}
