// Stand-in for the Unity engine: UnityEvent and UnityAction (UnityEngine.Events).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A listener whose target is an engine object keeps that target in a field, so Instantiate
    // points a cloned event at the cloned target (as Unity does for listeners set in a scene).
    [Serializable]
    public class ListenerCall
    {
        public Object target;
        public Delegate fn;

        internal Delegate Get()
        {
            if (!ReferenceEquals(target, null) && !ReferenceEquals(fn.Target, target))
                fn = Delegate.CreateDelegate(fn.GetType(), target, fn.Method);
            return fn;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<ListenerCall> calls = new List<ListenerCall>();

        protected void Add(Delegate d)
        {
            if (d != null) calls.Add(new ListenerCall { target = d.Target as Object, fn = d });
        }

        protected void Remove(Delegate d) { calls.RemoveAll(c => Equals(c.Get(), d)); }

        public void RemoveAllListeners() { calls.Clear(); }

        protected IEnumerable<Delegate> Listeners()
        {
            foreach (var c in calls.ToArray()) yield return c.Get();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in Listeners()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners()) a(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Listeners()) a(arg0, arg1); }
    }
}
