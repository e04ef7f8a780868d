/*
 * Extension helpers over Transform. All name lookups go through FindTransformWithName. It searches
 * the children in order, covering each child's whole subtree before the next sibling, and returns
 * the first match.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds objects by name anywhere below a transform, depth first.
/// </summary>
public static class TranformHelper
{
    public static Transform FindTransformWithName(this Transform parent, string name)
    {
        Transform found = FindBelow(parent, name);
        // Not below: Find answers as the engine does for a direct child.
        return found != null ? found : parent.Find(name);
    }

    public static RectTransform FindRectTransformWithName(Transform parent, string name)
    {
        Transform found = FindTransformWithName(parent, name);
        return found == null ? null : found.GetComponent<RectTransform>();
    }

    public static T FindChildByName<T>(this Transform parent, string name) where T : Component
    {
        Transform found = FindTransformWithName(parent, name);
        return found == null ? null : found.GetComponent<T>();
    }

    public static T GetComponentWithName<T>(this Transform parent, string name) where T : Component
    {
        return FindChildByName<T>(parent, name);
    }

    /// <summary>
    /// Every transform below the given one, without it.
    /// </summary>
    public static Transform[] FindChildrenNotItSelf(Component parent, bool includeInactive)
    {
        List<Transform> children = new List<Transform>(parent.GetComponentsInChildren<Transform>(includeInactive));
        // GetComponentsInChildren includes the parent's own transform, which is why it is removed
        // here.
        children.Remove(parent.transform);
        return children.ToArray();
    }

    public static void DestroyChild(Transform parent)
    {
        // Destroy takes effect after the current frame's update, so childCount stays the same
        // through the loop.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    private static Transform FindBelow(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindBelow(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
