/*
 * A Text component whose string can pass through a shared static lookup delegate before it is
 * shown, and which reports itself to static register and unregister callbacks when it is enabled
 * and disabled. When bTransferred is set and moQuery is assigned, both the text setter and
 * OnEnable store the lookup's result in m_Text instead of the raw input. m_UIString is the
 * serialized source string that OnEnable looks up.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/LanguageText")]
public class LanguageText : Text
{
    [SerializeField]
    public bool bTransferred = false;

    public delegate string OnQueryString(string strText);
    public static OnQueryString moQuery = null;

    public delegate void OnRegistCallBack(LanguageText text);
    public static OnRegistCallBack registCallBack = null;
    public delegate void OnUnRegistCallBack(LanguageText text);
    public static OnUnRegistCallBack unRegistCallBack = null;

    [SerializeField]
    [TextArea(3, 10)]
    public string m_UIString = string.Empty;

    public override string text
    {
        get
        {
            return this.m_Text;
        }
        set
        {
            // Null and empty input both clear the text. Vertices are marked dirty only when there
            // was something to clear, and layout is not marked dirty on this path.
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(this.m_Text))
                {
                    return;
                }
                this.m_Text = string.Empty;
                this.SetVerticesDirty();
            }
            else if (this.m_Text != value)
            {
                if(null!=moQuery && bTransferred)
                {
                    this.m_Text = moQuery(value);
                }
                else
                {
                    this.m_Text = value;
                }

                this.SetVerticesDirty();
                this.SetLayoutDirty();
            }
        }
    }

    protected override void OnEnable()
    {
        if (bTransferred)
        {
            if (!string.IsNullOrEmpty(m_UIString.Trim()) && !m_UIString.Equals("/n") && null != moQuery)
            {
                this.m_Text = moQuery(m_UIString);
            }
            

            if (!string.IsNullOrEmpty(m_UIString) && null != moQuery)
            {
                this.m_Text = moQuery(m_UIString);
            }
        }
       
            


        // Registration runs after the lookup, so a listener already sees the looked-up m_Text.
        if (null != registCallBack)
        {
            registCallBack(this);
        }
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (null != unRegistCallBack)
        {
            unRegistCallBack(this);
        }
        base.OnDisable();
    }
}
