// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the life-cycle messages are found by name
// and called by LifeCycle / FrameRunner; coroutines and Invoke run on the FrameRunner's simulated time.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public virtual Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.IsLive && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        LifeCycle.Activate(mb);
                    }
                    else
                    {
                        LifeCycle.Deactivate(mb, false);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => FrameRunner.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = LifeCycle.FindMethod(GetType(), methodName);
            return FrameRunner.StartCoroutine(this, (IEnumerator) method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }

        public void StopCoroutine(Coroutine routine) => FrameRunner.StopCoroutine(this, routine);
        public void Invoke(string methodName, float time) => FrameRunner.Invoke(this, methodName, time);
    }
}
