using System.Collections.Generic;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// Entrances that HouseLayoutSolutionDto.CurUsePort is compared with. The code itself sets 0
    /// (designer) and 1 (opened from the C side).
    /// </summary>
    public static class EProClickEntrance
    {
        public const int IPadProductShowRoom = 2;
    }

    /// <summary>
    /// 2D bounding box of a product group, in world x/y: the union of the BoxCollider bounds of
    /// the 2D product objects, given either as objects (groupObjs) or as product GUIDs
    /// (productGuids, looked up with GetProductGObj). All three points are zero when no object is
    /// found.
    /// </summary>
    /// <param name="center">The middle of the box, where a group node sits (its realSize spans ±half around it).</param>
    public void getMinAndMaxPointInGroup(List<GameObject> groupObjs, List<string> productGuids, out Vector2 min, out Vector2 max, out Vector2 center)
    {
        List<GameObject> objs = new List<GameObject>();
        if (groupObjs != null)
        {
            objs.AddRange(groupObjs);
        }
        if (productGuids != null)
        {
            foreach (string guid in productGuids)
            {
                objs.Add(GetProductGObj(guid));
            }
        }

        min = Vector2.zero;
        max = Vector2.zero;
        bool isFirst = true;
        foreach (GameObject obj in objs)
        {
            if (obj == null || obj.GetComponent<BoxCollider>() == null)
            {
                continue;
            }
            Bounds bounds = obj.GetComponent<BoxCollider>().bounds;
            if (isFirst)
            {
                isFirst = false;
                min = new Vector2(bounds.min.x, bounds.min.y);
                max = new Vector2(bounds.max.x, bounds.max.y);
                continue;
            }
            min = new Vector2(Mathf.Min(min.x, bounds.min.x), Mathf.Min(min.y, bounds.min.y));
            max = new Vector2(Mathf.Max(max.x, bounds.max.x), Mathf.Max(max.y, bounds.max.y));
        }
        center = new Vector2((min.x + max.x) / 2, (min.y + max.y) / 2);
    }
}
