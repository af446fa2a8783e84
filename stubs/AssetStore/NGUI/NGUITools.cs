// Stand-in for the NGUI asset-store package's NGUITools: adding a copy of a prefab under a parent.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab placed under parent at its origin, unrotated, at scale one, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
