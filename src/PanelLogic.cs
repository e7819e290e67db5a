/*
 * Base for UI panels: it holds the panel's name, showing state and sort flag, and routes lifecycle
 * calls to overridable hooks. Init asks UIManager for the panel's layer, adds top-layer panels to
 * UIManager.topPanels and sets the flag. Setting UIFlag pushes the value into the sorting order of
 * the panel's Canvas. Open and Close check isShowing, so a second Open calls OnRefresh instead of
 * OnOpen, and a second Close does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI Panel逻辑基类
/// </summary>
public class PanelLogic : UIBase
{
    private string _panelName;

    public bool isShowing;
    public bool bDestoryOnHide;

    /// <summary>
    /// Sorting order applied to the Canvas; assign it through UIFlag so the Canvas is updated too.
    /// </summary>
    public int uiFlag = 1;
    public bool isSound = true;

    public PanelLogic(string prefabId)

    {
        _panelName = prefabId;
    }

    public string panelName
    {
        get { return _panelName; }
    }

    public int UIFlag
    {
        get
        {
            return uiFlag;
        }
        set
        {
            uiFlag = value;
            this.ChangeFlag();
        }
    }

    public void Init(string panelName)
    {
        this._panelName = panelName;

        UILayer layer = UIManager.GetPanelLayer(this);
        // Every initialized panel is marked to be destroyed on hide, whatever value was set
        // before.
        this.bDestoryOnHide = true;
        if (layer == UILayer.Top)
        {
            UIManager.topPanels.Add(this);
        }

        UpdateUIFlag(layer);
        this.OnInit();
    }

    private void UpdateUIFlag(UILayer flag)
    {
        if (flag == UILayer.Top)
        {
            // For top-layer panels the flag is the layer value plus the panel's index among the
            // top panels, e.g. index 2 gives the layer value plus 2.
            flag += UIManager.GetTopPanelIndex(this);
        }

        UIFlag = (int)flag;
    }

    public void UpdateUIFlag()
    {
        UILayer layer = UIManager.GetPanelLayer(this);
        UpdateUIFlag(layer);
    }

    public virtual void Open(params object[] showParams)
    {
        gameObject.SetActive(true);

        if (!isShowing)
        {
            this.isShowing = true;

            // An exception from OnOpen or FindMaterial is logged, not propagated, so isShowing
            // stays true and UIManager.OnPanelOpenFunc still runs.
            try
            {
                this.OnOpen(showParams);
                
                FindMaterial(transform);
            }
            catch (Exception ex)
            {
                LogSystem.LogError(ex);
            }
        }
        else
        {
            this.OnRefresh(showParams);
        }

        UIManager.OnPanelOpenFunc(this);
    }

    /// <summary>
    /// 隐藏ui
    /// </summary>
    /// <param name="pushSelf">隐藏后，是否保持可见</param>
    public virtual void Close(bool pushSelf = true)
    {
        if (isShowing)
        {
            isShowing = false;
            this.OnClose(pushSelf);

            DestoryImageMaterial();
        }
    }

    protected virtual void PlayOpenAudio()
    {
    }


    protected virtual void OnInit()
    {
    }

    protected virtual void OnOpen(object[] showParams)
    {
    }

    protected virtual void OnClose(bool pushSelf)
    {
    }

    protected virtual void OnRefresh(object[] showParams)
    {
    }

    protected virtual void OnClick(GameObject sender, System.Object param)
    {
    }

    protected virtual void OnClickClose()
    {
    }

    #region Hide

    public void HideSelf(bool backPanel)
    {
        UIManager.HidePanel(this);
    }

    public void HideSelf()
    {
        UIManager.HidePanel(this);
    }

    public bool IsShow()
    {
        return isShowing;
    }

    private void ChangeFlag()
    {
        // The Unity null check skips the update when the panel's object has already been
        // destroyed.
        if (this == null || this.gameObject == null)
        {
            return;
        }

        Canvas cvs = gameObject.GetComponent<Canvas>();

        if (cvs != null)
        {
            // overrideSorting makes the Canvas use its own sortingOrder instead of the parent
            // canvas's order.
            cvs.overrideSorting = true;
            cvs.sortingOrder = uiFlag;
        }

    }

    #endregion
}
