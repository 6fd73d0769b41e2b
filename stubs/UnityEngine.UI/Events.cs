// Stand-in for the Unity engine's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners belong to this instance only: a clone made by Instantiate starts without them, as in the engine.
        static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> listeners = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();
        List<UnityAction> Calls { get { return listeners.GetOrCreateValue(this); } }

        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void RemoveAllListeners() { Calls.Clear(); }
        public void Invoke() { foreach (var call in Calls.ToArray()) call(); }
    }
}
