// Stand-in for the NGUI asset-store package's UICamera: the component on the UI (2D) camera that casts
// touches into the scene. Here the start casts the ray and sets lastHit before it sends a gesture.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    /// <summary>What the last touch hit.</summary>
    public static RaycastHit lastHit;

    /// <summary>The camera of the first UICamera in the scene.</summary>
    public static Camera mainCamera
    {
        get
        {
            list.RemoveAll(c => c == null);
            return list.Count > 0 ? list[0].GetComponent<Camera>() : null;
        }
    }

    void Awake()
    {
        list.Add(this);
    }
}
