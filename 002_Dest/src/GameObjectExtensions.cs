using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The direct child named subName (case ignored), or null; as ShareMethods.GetSubGameObjectBySubName.
    /// </summary>
    public static GameObject GetSubGameObjectBySubName(this GameObject parentGObj, string subName)
    {
        return ShareMethods.GetSubGameObjectBySubName(parentGObj, subName);
    }
}
