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

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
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

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) => FrameRunner.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = LifeCycle.FindMethod(GetType(), methodName);
            object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return FrameRunner.StartCoroutine(this, (IEnumerator) result, methodName);
        }

        public void StopCoroutine(Coroutine routine) => FrameRunner.StopCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => FrameRunner.StopCoroutine(this, routine);
        public void StopCoroutine(string methodName) => FrameRunner.StopCoroutine(this, methodName);
        public void StopAllCoroutines() => FrameRunner.StopAllCoroutines(this);

        public void Invoke(string methodName, float time) => FrameRunner.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => FrameRunner.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => FrameRunner.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => FrameRunner.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => FrameRunner.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
