using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of copies of a template GameObject, by key.
/// </summary>
public class PoolManagerUtils
{
    public enum PoolKey
    {
        CoinPrefab,
        SpriRoot,
    }

    private static Dictionary<PoolKey, GameObject> templates = new Dictionary<PoolKey, GameObject>();
    private static Dictionary<PoolKey, List<GameObject>> pools = new Dictionary<PoolKey, List<GameObject>>();

    public static void Init()
    {
        templates.Clear();
        pools.Clear();
    }

    /// <summary>
    /// Registering a key again (a panel built anew) replaces its template and drops the old copies.
    /// </summary>
    public static void CreatePrefabPool(PoolKey key, GameObject template, bool hideTemplate = true)
    {
        templates[key] = template;
        pools[key] = new List<GameObject>();
        if (hideTemplate && template != null)
        {
            template.SetActive(false);
        }
    }

    /// <summary>
    /// A pushed copy that still exists, or else a new copy of the template beside it; made active.
    /// </summary>
    public static GameObject PopPrefab(PoolKey key)
    {
        List<GameObject> pool;
        if (pools.TryGetValue(key, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject pooled = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                if (pooled != null)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
        }

        GameObject template;
        if (!templates.TryGetValue(key, out template) || template == null)
        {
            LogSystem.LogError("no pool template for " + key);
            return null;
        }
        GameObject copy = Object.Instantiate(template, template.transform.parent);
        copy.SetActive(true);
        return copy;
    }

    public static void PushPrefab(PoolKey key, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        List<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            pools[key] = pool;
        }
        if (!pool.Contains(go))
        {
            pool.Add(go);
        }
    }
}
