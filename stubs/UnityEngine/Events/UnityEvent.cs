// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent. Listeners added by code are not copied by
// Instantiate; persistent ones (set in a view) are, with their target pointed into the clone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentListener(Object target, string method) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method });

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToList())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == call.methodName).OrderByDescending(x => x.GetParameters().Length == args.Length).First();
                m.Invoke(call.target, m.GetParameters().Length == args.Length ? args : null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        private List<UnityAction> Listeners => listeners ?? (listeners = new List<UnityAction>());
        public void AddListener(UnityAction call) => Listeners.Add(call);
        // Drops the listeners added by code; those set in a view stay.
        public void RemoveAllListeners() => Listeners.Clear();

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in Listeners.ToList())
            {
                a();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        private List<UnityAction<T0>> Listeners => listeners ?? (listeners = new List<UnityAction<T0>>());
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in Listeners.ToList())
            {
                a(arg0);
            }
        }
    }
}
