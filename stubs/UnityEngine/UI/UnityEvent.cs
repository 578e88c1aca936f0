// Stand-in for Unity's UnityEngine.Events.UnityEvent (the engine is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Only runtime listeners: as in Unity, they are not copied by Instantiate.
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> calls;

        private List<UnityAction> Calls => calls ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Calls.Add(call);

        /// <summary>
        /// Removes the first match only; Unity removes every copy of the listener.
        /// </summary>
        public void RemoveListener(UnityAction call) => Calls.Remove(call);

        public void Invoke()
        {
            // a copy: a listener may remove itself
            foreach (var call in Calls.ToArray())
            {
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> calls;

        private List<UnityAction<T0>> Calls => calls ??= new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => Calls.Add(call);

        public void RemoveListener(UnityAction<T0> call) => Calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls.ToArray())
            {
                try { call(arg0); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
