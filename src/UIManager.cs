using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, opens and hides the panels. A panel's view is the prefab "UI/" + its class name, put
/// under the "UIRoot" object.
/// </summary>
public static class UIManager
{
    /// <summary>
    /// Top-layer panels in creation order; PanelLogic.Init adds to it.
    /// </summary>
    public static List<PanelLogic> topPanels = new List<PanelLogic>();

    private static List<PanelLogic> livePanels = new List<PanelLogic>();
    private static List<PanelLogic> openPanels = new List<PanelLogic>();
    private static Dictionary<PanelLogic, UILayer> layers = new Dictionary<PanelLogic, UILayer>();
    private static Dictionary<System.Type, List<System.Action<PanelLogic, object[]>>> pendingCalls =
        new Dictionary<System.Type, List<System.Action<PanelLogic, object[]>>>();
    private static GameObject uiRoot;

    public static void Init()
    {
        topPanels = new List<PanelLogic>();
        livePanels.Clear();
        openPanels.Clear();
        layers.Clear();
        pendingCalls.Clear();
        uiRoot = new GameObject("UIRoot");
    }

    /// <summary>
    /// A live panel of T is opened again. Otherwise its view is made, T added, Init run once and
    /// Open. isTop puts it on UILayer.Top. Null when the view is missing.
    /// </summary>
    public static T CreatePanel<T>(bool isTop = false, params object[] showParams) where T : PanelLogic
    {
        T panel = GetPanelScript<T>();
        if (panel != null)
        {
            panel.Open(showParams);
            return panel;
        }

        string name = typeof(T).Name;
        GameObject prefab = Resources.Load<GameObject>("UI/" + name);
        if (prefab == null)
        {
            LogSystem.LogError("cannot find panel view UI/" + name);
            return null;
        }
        GameObject view = Object.Instantiate(prefab);
        view.name = name;
        view.transform.AttachTo(uiRoot.transform);

        panel = view.AddComponent<T>();
        livePanels.Add(panel);
        layers[panel] = isTop ? UILayer.Top : UILayer.Normal;
        panel.Init(name);
        panel.Open(showParams);
        return panel;
    }

    /// <summary>
    /// Called by PanelLogic.Open: records the panel open and runs what CallPanelFunc left for it.
    /// </summary>
    public static void OnPanelOpenFunc(PanelLogic panel)
    {
        // A panel hidden during its own OnOpen is not open.
        if (panel == null || !panel.isShowing)
        {
            return;
        }
        if (!openPanels.Contains(panel))
        {
            openPanels.Add(panel);
        }

        List<System.Action<PanelLogic, object[]>> calls;
        if (pendingCalls.TryGetValue(panel.GetType(), out calls))
        {
            pendingCalls.Remove(panel.GetType());
            foreach (System.Action<PanelLogic, object[]> call in calls)
            {
                call(panel, new object[0]);
            }
        }
    }

    /// <summary>
    /// Runs callBack now if a T is open, else once when a T next opens.
    /// </summary>
    public static void CallPanelFunc<T>(System.Action<PanelLogic, object[]> callBack) where T : PanelLogic
    {
        T panel = Find<T>(openPanels);
        if (panel != null)
        {
            callBack(panel, new object[0]);
            return;
        }

        List<System.Action<PanelLogic, object[]>> calls;
        if (!pendingCalls.TryGetValue(typeof(T), out calls))
        {
            calls = new List<System.Action<PanelLogic, object[]>>();
            pendingCalls[typeof(T)] = calls;
        }
        calls.Add(callBack);
    }

    /// <summary>
    /// True while a T is open.
    /// </summary>
    public static bool HasPanel<T>() where T : PanelLogic
    {
        return Find<T>(openPanels) != null;
    }

    /// <summary>
    /// The live T, open or not, or null.
    /// </summary>
    public static T GetPanelScript<T>() where T : PanelLogic
    {
        return Find<T>(livePanels);
    }

    /// <summary>
    /// Closes the panel; one with bDestoryOnHide is destroyed and forgotten, and the top panels
    /// left are renumbered.
    /// </summary>
    public static void HidePanel(PanelLogic panel)
    {
        if (panel == null)
        {
            return;
        }
        panel.Close();
        openPanels.Remove(panel);

        if (panel.bDestoryOnHide)
        {
            Object.Destroy(panel.gameObject);
            livePanels.Remove(panel);
            layers.Remove(panel);
            if (topPanels.Remove(panel))
            {
                foreach (PanelLogic top in topPanels.ToArray())
                {
                    if (top != null)
                    {
                        top.UpdateUIFlag();
                    }
                }
            }
        }
    }

    public static void HidePanel<T>() where T : PanelLogic
    {
        HidePanel(GetPanelScript<T>());
    }

    public static UILayer GetPanelLayer(PanelLogic panel)
    {
        UILayer layer;
        return panel != null && layers.TryGetValue(panel, out layer) ? layer : UILayer.Normal;
    }

    public static int GetTopPanelIndex(PanelLogic panel)
    {
        return topPanels.IndexOf(panel);
    }

    // Skips panels destroyed without HidePanel.
    private static T Find<T>(List<PanelLogic> panels) where T : PanelLogic
    {
        foreach (PanelLogic panel in panels)
        {
            if (panel != null && panel is T)
            {
                return (T)panel;
            }
        }
        return null;
    }
}
