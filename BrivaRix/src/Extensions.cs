using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// SetActive only when the state changes.
    /// </summary>
    public static void SetAct(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
