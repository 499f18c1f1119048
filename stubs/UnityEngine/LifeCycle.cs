// Part of the Unity stand-in: calls the MonoBehaviour messages (Awake, OnEnable, Start, Update, ...) by name, as Unity
// does, catching and logging what they throw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class LifeCycle
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (cache)
            {
                if (!cache.TryGetValue((type, name), out MethodInfo found))
                {
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        found = t.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                        if (found != null)
                        {
                            break;
                        }
                    }
                    cache[(type, name)] = found;
                }
                return found;
            }
        }

        internal static bool Has(MonoBehaviour mb, string message) => FindMethod(mb.GetType(), message) != null;

        /// <summary>Calls the message if the script has it; an IEnumerator Start runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                FrameRunner.LogException(e);
            }
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable");
                if (!mb.started)
                {
                    FrameRunner.QueueStart(mb);
                }
            }
        }

        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Send(mb, "OnDisable");
            }
            if (stopCoroutines)
            {
                FrameRunner.StopAllCoroutines(mb);
            }
        }

        /// <summary>Runs the activation or deactivation messages over a hierarchy whose activeInHierarchy changed.</summary>
        internal static void Propagate(GameObject go, bool active)
        {
            if (!go.IsLive)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (go.activeInHierarchy != active)
                {
                    return;
                }
                if (active)
                {
                    Activate(c);
                }
                else if (c is MonoBehaviour mb)
                {
                    Deactivate(mb, true);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && !child.destroyed)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }
    }
}
