/*
 * Data bundle for one tab: its button, label, highlight and idle visuals, panel, switch callback,
 * optional veto delegate, and a click cooldown that UIBase.BindTab passes to BindButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTab
{
    public Button m_TabBtn;
    public Text m_TabText;
    public Image m_ActiveObj;
    public GameObject m_NoActiveObj;

    public GameObject m_TabPanel;       //TabClose后停用

    public System.Action m_ToggleAction;

    /// <summary>
    /// 返回值false中断单次切换Tab
    /// </summary>
    public delegate bool ToggleEnableAction();
    public ToggleEnableAction m_ToggleEnableAction;
    public float m_ProtectTime = 0 ;
}
