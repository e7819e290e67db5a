using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Child lookups used by the panels. They search every descendant breadth-first, inactive ones
/// too, never the object itself, and give null when nothing matches.
/// </summary>
public static class GameObjectExtension
{
    public static GameObject FindChild(this GameObject go, string name)
    {
        return go.FindRecursively(name);
    }

    public static T FindChild<T>(this GameObject go, string name) where T : Component
    {
        GameObject child = go.FindRecursively(name);
        return child == null ? null : child.GetComponent<T>();
    }

    /// <summary>
    /// With isPath, name is an "a/b" path below go.
    /// </summary>
    public static GameObject FindRecursively(this GameObject go, string name, bool isPath = false)
    {
        if (isPath)
        {
            Transform found = go.transform.Find(name);
            return found == null ? null : found.gameObject;
        }

        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(go.transform);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            for (int i = 0; i < current.childCount; i++)
            {
                Transform child = current.GetChild(i);
                if (child.name == name)
                {
                    return child.gameObject;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    public static void AttachTo(this Transform transform, Transform parent, bool worldPositionStays = false)
    {
        transform.SetParent(parent, worldPositionStays);
    }
}
