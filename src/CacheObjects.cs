using System.Collections.Generic;

/// <summary>
/// Objects kept by name for the whole run (TemplateLoader keeps every loaded table here).
/// </summary>
public class CacheObjects
{
    private static Dictionary<string, object> foreverCache = new Dictionary<string, object>();

    public static void PushForeverCache(string name, object obj)
    {
        foreverCache[name] = obj;
    }
}
