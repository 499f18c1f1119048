using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物体对象池：按模板复用实例；回收的实例隐藏起来等待下次取用
/// </summary>
public static class GameObjectPoolManager
{
    private static readonly Dictionary<GameObject, List<GameObject>> freeObjects = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> templates = new Dictionary<GameObject, GameObject>();
    private static Transform poolRoot;

    public static GameObject GetObj(string resourcesPath)
    {
        return GetObj(Resources.Load<GameObject>(resourcesPath));
    }

    /// <summary>
    /// An active instance of the template: the oldest recycled one if there is one, else a new one; null without a template.
    /// </summary>
    public static GameObject GetObj(GameObject template)
    {
        if (template == null)
        {
            return null;
        }
        List<GameObject> free;
        if (freeObjects.TryGetValue(template, out free))
        {
            // Objects destroyed while in the pool are dropped.
            free.RemoveAll(x => x == null);
            if (free.Count > 0)
            {
                GameObject pooled = free[0];
                free.RemoveAt(0);
                pooled.SetActive(true);
                return pooled;
            }
        }
        GameObject obj = Object.Instantiate(template);
        obj.name = template.name;
        obj.SetActive(true);
        templates[obj] = template;
        return obj;
    }

    /// <summary>
    /// Hides the object for reuse; it stays under its parent when keepParent is set. An object the pool did not make is destroyed.
    /// </summary>
    public static void Recycle(GameObject obj, bool keepParent = false)
    {
        if (obj == null)
        {
            return;
        }
        GameObject template;
        if (!templates.TryGetValue(obj, out template) || template == null)
        {
            templates.Remove(obj);
            Object.Destroy(obj);
            return;
        }
        List<GameObject> free;
        if (!freeObjects.TryGetValue(template, out free))
        {
            free = new List<GameObject>();
            freeObjects[template] = free;
        }
        if (free.Contains(obj))
        {
            return;
        }
        obj.SetActive(false);
        if (!keepParent)
        {
            obj.transform.SetParent(PoolRoot, false);
        }
        free.Add(obj);
    }

    private static Transform PoolRoot
    {
        get
        {
            if (poolRoot == null)
            {
                poolRoot = new GameObject("GameObjectPool").transform;
                poolRoot.gameObject.SetActive(false);
            }
            return poolRoot;
        }
    }
}
