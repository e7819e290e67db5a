using UnityEngine;

/// <summary>
/// Loads assets from Resources and answers at once. A missing asset is logged and gets no
/// callback.
/// </summary>
public class ResourceManager
{
    public static void LoadRes(string path, System.Action<object[]> callBack)
    {
        Object asset = Resources.Load(path);
        if (asset == null)
        {
            LogSystem.LogWarning("cannot load resource " + path);
            return;
        }
        callBack(new object[] { asset });
    }

    /// <summary>
    /// Calls back with a new scene copy of the prefab at path.
    /// </summary>
    public static void LoadGameObject(string path, System.Action<GameObject> callBack)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            LogSystem.LogError("cannot load prefab " + path);
            return;
        }
        callBack(Object.Instantiate(prefab));
    }
}
