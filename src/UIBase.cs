/*
 * Gives UI windows helpers that find child objects by name and wire Unity UI widgets: buttons with
 * a click scale effect and optional cooldown, tab groups, sprites loaded through ResourceManager,
 * text, sliders and toggles. The name-based overloads find the child, fetch the component, log on
 * failure and hand off to the component-based overload that does the wiring. Tab groups are built
 * on BindButton: each tab's button runs a closure that calls one of the two TabAction variants,
 * which switch panels, highlights and labels. Between calls the class keeps the last selected tab
 * and a static cooldown counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.Events;

public class UIBase : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every UIBase window; it only goes up when a button is bound with
    /// a cooldown, which keeps each cooled button's timer key distinct across windows.
    /// </summary>
    static protected int buttonIndex = 0;

    public enum ButtonAniType
    {
        none,
        shake,
    }

    /// <summary>
    /// Listeners are added in this order: the caller's action, then the scale effect, then the
    /// cooldown. With isClear false, earlier listeners stay and the new ones are appended after
    /// them.
    /// </summary>
    public void BindButton(Button btn_component, UnityAction action, ButtonAniType buttonSertAniType = ButtonAniType.shake, bool isClear = true, float coolTime = 0, int soundIndex = 118)
    {
        if (btn_component == null)
        {
            return;
        }

        if (isClear)
        {
            btn_component.onClick.RemoveAllListeners();
        }

        btn_component.onClick.AddListener(action);
        btn_component.onClick.AddListener(() =>
        {
            ScaleButton(btn_component, buttonSertAniType);
        });

        // Each cooled button takes the next counter value when it is bound. For example, the first
        // cooled button gets the key "CoolButton_1". tempIndex is copied into the closure so that
        // later binds, which raise buttonIndex again, do not change this button's key.
        if (coolTime > 0)
        {
            buttonIndex++;
            int tempIndex = buttonIndex;
            btn_component.onClick.AddListener(() =>
            {
                // Disables the button at click time. The delayed CoolButtonHandlerArgs call turns
                // it back on after coolTime seconds and receives the same Button as its single
                // argument.
                btn_component.interactable = false;
                TimerManager.AddDelayTimer("CoolButton_" + tempIndex, coolTime, CoolButtonHandlerArgs, btn_component);
            });
        }
    }

    /// <summary>
    /// Expects exactly the one Button that was passed to AddDelayTimer and ignores any other
    /// argument count. The null check also covers a button destroyed during the cooldown, because
    /// Unity's == treats destroyed objects as null.
    /// </summary>
    private void CoolButtonHandlerArgs(params object[] args)
    {
        if (args.Length != 1)
        {
            return;
        }
        Button btn = (Button)args[0];

        if (btn != null)
        {
            btn.interactable = true;
        }
    }

    /// <summary>
    /// If the child has no Button, the null is still passed on, and the component overload returns
    /// at its null check. No cooldown is applied on this path.
    /// </summary>
    public void BindButton(string name, UnityAction action, ButtonAniType aniType = ButtonAniType.shake, bool isPath = false, bool isClear = false, int soundIndex = 118)
    {
        GameObject child = gameObject.FindRecursively(name, isPath);
        if (child == null)
        {
            LogSystem.LogErrorFormat("cannot find child {0} in window {1}", name, gameObject.name);
            return;
        }
        Button btn_component = child.GetComponent<Button>();
        if (btn_component == null)
        {
            LogSystem.LogFormat("cannot find Button component for child {0}", name);
        }

        BindButton(btn_component, action, aniType, isClear, 0, soundIndex);
    }

    /// <summary>
    /// Shake scales the button's RectTransform up to 1.1 over 0.1 s and back to 1 over another 0.1
    /// s, 0.2 s in total. Each click starts a new sequence. The button must have a RectTransform.
    /// </summary>
    public void ScaleButton(Button btn, ButtonAniType type)
    {
        switch (type)
        {
            case ButtonAniType.none:
                break;
            case ButtonAniType.shake:
                {
                    Sequence scaleSeq = DOTween.Sequence();
                    scaleSeq.Append(btn.gameObject.GetComponent<RectTransform>().DOScale(1.1f, 0.1f)).Append(btn.gameObject.GetComponent<RectTransform>().DOScale(1, 0.1f));
                }
                break;
        }
    }

    /// <summary>
    /// Returns one action per tab, in array order. Invoking element i switches to tab i the same
    /// way a click does, but with no shake and no cooldown, so callers can choose a starting tab.
    /// isClear is false, so listeners already on the tab buttons are kept.
    /// </summary>
    public List<Action> BindTab(ToggleTab[] tabs, Image activeImg,Text activeText)
    {
        List<Action> action = new List<Action>();

        for(int i = 0; i < tabs.Length; i++)
        {
            // The local is declared inside the loop, so each closure captures its own tab and not
            // the last one.
            ToggleTab tab = tabs[i];
            Action action2 = () => 
            {
                TabAction(tabs, tab, activeImg, activeText);
            };
            action.Add(action2);
            BindButton(tab.m_TabBtn, () => 
            {
                action2();
            }, ButtonAniType.shake, false, tab.m_ProtectTime, 120);
        }
        return action;
    }

    /// <summary>
    /// Same as the overload above, but it uses the lastTab-based TabAction and binds without a
    /// scale effect.
    /// </summary>
    public List<Action> BindTab(ToggleTab[] tabs)
    {
        List<Action> action = new List<Action>();
        for (int i = 0; i < tabs.Length; i++)
        {
            ToggleTab tab = tabs[i];
            Action action2 = () =>
            {
                TabAction(tabs, tab);
            };
            action.Add(action2);
            BindButton(tab.m_TabBtn, () =>
            {
                action2();
            }, ButtonAniType.none, false, tab.m_ProtectTime, 120);
        }

        return action;
    }

    private void TabAction(ToggleTab[] tabs, ToggleTab tab)
    {
        // The sound plays before the veto check, so it is heard even when m_ToggleEnableAction
        // refuses the switch.
        SoundManager.Instance.PlaySound("tab_switch_3_open");
        if (tab.m_ToggleEnableAction != null)
        {
            if (!tab.m_ToggleEnableAction())
            {
                return;
            }
        }

        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] == tab)
            {
                if (tabs[i].m_TabPanel != null)
                {
                    tabs[i].m_TabPanel.SetActive(true);
                }

                if (tabs[i].m_ActiveObj != null)
                {
                    // Kills any running fade on this highlight, including a fade-out started when
                    // it was lastTab, whose OnComplete would otherwise deactivate it. It then
                    // restarts from alpha 0 and fades to 1 over 0.2 s. Clicking the current tab
                    // again replays this fade-in.
                    tabs[i].m_ActiveObj.DOKill();
                    tabs[i].m_ActiveObj.gameObject.SetActive(true);
                    Color color = tabs[i].m_ActiveObj.color;
                    color.a = 0;
                    tabs[i].m_ActiveObj.color = color;
                    color.a = 1;
                    tabs[i].m_ActiveObj.DOColor(color, 0.2f);
                }
                if (tabs[i].m_NoActiveObj != null)
                {
                    tabs[i].m_NoActiveObj.SetActive(false);
                }
            }
            else
            {
                // Unselected tabs only get their panel hidden and their idle visual shown. Their
                // highlight is not touched here; only lastTab's highlight is faded out below.
                if (tabs[i].m_TabPanel != null)
                {
                    tabs[i].m_TabPanel.SetActive(false);
                }
                if (tabs[i].m_NoActiveObj != null)
                {
                    tabs[i].m_NoActiveObj.SetActive(true);
                }
            }
        }
        // lastTab is one field per window, so tab groups using this overload on the same window
        // share it. A tab without a highlight has none to fade out.
        if (lastTab != null && lastTab != tab && lastTab.m_ActiveObj != null)
        {
            Color color = lastTab.m_ActiveObj.color;
            color.a = 0;
            // The GameObject is captured so that OnComplete deactivates the previous highlight,
            // even though lastTab is overwritten right after this block.
            GameObject tempObj = lastTab.m_ActiveObj.gameObject;
            lastTab.m_ActiveObj.DOColor(color, 0.2f).OnComplete(() =>
            {
                tempObj.SetActive(false);
            });
        }
        lastTab = tab;


        if (tab.m_ToggleAction != null)
        {
            tab.m_ToggleAction();
        }
    }

    /// <summary>
    /// Unlike the other variant, this one moves one shared highlight image and one shared label
    /// under the selected button instead of toggling per-tab highlights. It plays no sound and does
    /// not use lastTab.
    /// </summary>
    private void TabAction(ToggleTab[] tabs, ToggleTab tab, Image activeImg, Text activeText)
    {
        if (tab.m_ToggleEnableAction != null)
        {
            if (!tab.m_ToggleEnableAction())
            {
                return;
            }
        }

        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] == tab)
            {
                if (tabs[i].m_TabPanel != null)
                {
                    tabs[i].m_TabPanel.SetActive(true);
                }
            }
            else
            {
                if (tabs[i].m_TabPanel != null)
                {
                    tabs[i].m_TabPanel.SetActive(false);
                }

                if (tabs[i].m_TabText != null)
                {
                    // Shows every unselected tab's own label again. This undoes the hiding done
                    // below when that tab was the selected one.
                    tabs[i].m_TabText.gameObject.SetActive(true);
                }
            }
        }

        if (activeImg != null)
        {
            activeImg.gameObject.SetActive(true);
            // Requires tab.m_TabBtn to be set. As first sibling, the image is drawn before the
            // button's other children, so it sits behind them.
            activeImg.transform.AttachTo(tab.m_TabBtn.transform, true);
            activeImg.transform.SetAsFirstSibling();
        }

        if (activeText != null)
        {
            // Copies the selected tab's caption into the shared label and hides the tab's own
            // text, so only one copy is visible. Requires tab.m_TabText to be set whenever
            // activeText is passed. Last sibling makes the label draw on top.
            activeText.text = tab.m_TabText.text;
            tab.m_TabText.gameObject.SetActive(false);
            activeText.gameObject.SetActive(true);
            activeText.transform.AttachTo(tab.m_TabBtn.transform, true);
            activeText.transform.SetAsLastSibling();
        }

        if (tab.m_ToggleAction != null)
        {
            tab.m_ToggleAction();
        }
    }

    public void BindImage(string name, string assetPath, bool isPath = false, Action _onLoad = null)
    {
        GameObject child = gameObject.FindRecursively(name, isPath);
        if (child == null)
        {
            LogSystem.LogErrorFormat("cannot find child {0} in window {1}", name, gameObject.name);
            return;
        }

        // A missing Image is only logged. The component overload then logs an error and returns.
        Image image_comp = child.GetComponent<Image>();
        if (image_comp == null)
        {
            LogSystem.LogFormat("cannot find image component for child {0}", name);
        }
        BindImage(image_comp, assetPath, _onLoad);
    }

    public void BindImage(Image component, string assetPath, Action _onLoad = null)
    {
        if (component == null)
        {
            LogSystem.LogError("cannot bind image for null component");
            return;
        }

        // The callback checks the component again: if the Image was destroyed before the load
        // result arrives, Unity's == reports it as null and the update is skipped. The loaded
        // object is read from param[0].
        ResourceManager.LoadRes(assetPath, (param) =>
        {
            if (component == null)
                return;
            OnImageLoaded((UnityEngine.Object)param[0], new Image[] { component }, _onLoad);
        });
    }

    /// <summary>
    /// Sprites are assigned directly and the material is cleared. Textures are wrapped in a new
    /// Sprite that covers the whole texture, with its pivot at the bottom-left corner. Any other
    /// value, including null, clears both sprite and material. _onLoad runs once after all the
    /// images, even when every entry is null, but not when the array itself is null.
    /// </summary>
    public void OnImageLoaded(UnityEngine.Object t, Image[] components, Action _onLoad = null)
    {
        if (components == null)
            return;

        for (int i = 0; i < components.Length; i++)
        {
            Image component = components[i];

            if (component == null)
                continue;

            if (t is Sprite)
            {
                Sprite image = t as Sprite;
                component.sprite = image;
                component.material = null;
            }
            else if (t is Texture)
            {
                Texture2D texture = t as Texture2D;
                Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                component.sprite = image;
            }
            else
            {
                component.sprite = null;
                component.material = null;
            }
        }

        if (_onLoad != null)
        {
            _onLoad();
        }
    }

    /// <summary>
    /// Loads the asset once and applies it to every Image in the array. A null array is only
    /// detected when the load completes, and then _onLoad is not called.
    /// </summary>
    public void BindImages(Image[] components, string assetPath, Action _onLoad = null)
    {
        ResourceManager.LoadRes(assetPath, (param) =>
        {
            if (components == null)
                return;
            OnImageLoaded((UnityEngine.Object)param[0], components, _onLoad);
        });
    }

    protected List<Image> materialMap;
    protected void CheckImageMaterial()
    {
    }
    protected void FindMaterial(Transform t)
    {
    }

    protected List<Image> orgMaterialMap;
    /// <summary>
    /// Clears the material on every non-null Image in both lists, then drops both lists. The next
    /// use starts from null.
    /// </summary>
    protected void DestoryImageMaterial()
    {
        if (null != materialMap)
        {
            foreach (var v in materialMap)
            {
                if (null != v)
                    v.material = null;
            }
        }
        if (null != orgMaterialMap)
        {
            foreach (var v in orgMaterialMap)
            {
                if (null != v)
                    v.material = null;
            }
        }
        materialMap = null;
        orgMaterialMap = null;
    }

    public void BindText(Text txt_component, string text)
    {
        txt_component.text = text;
    }

    public void BindText(string name, string text, bool isPath = false)
    {
        GameObject child = gameObject.FindRecursively(name, isPath);
        if (child == null)
        {
            LogSystem.LogError(string.Format("cannot find child {0} in window {1}", name, gameObject.name));
            return;
        }
        Text txt_component = child.GetComponent<Text>();
        BindText(txt_component, text);
    }

    public void BindSlider(string name, float val)
    {
        GameObject child = gameObject.FindChild(name);
        if (child == null)
        {
            LogSystem.LogError(string.Format("cannot find child {0} in window {1}", name, gameObject.name));
            return;
        }
        Slider slider_comp = child.GetComponent<Slider>();
        if (slider_comp != null)
        {
            BindSlider(slider_comp, val);
        }
        else
        {
            LogSystem.LogError("Not Found Slider Component!");
        }
    }

    public void BindSlider(Slider component, float val)
    {
        component.value = val;
    }

    public void BindSlider(string name, UnityAction<float> action)
    {
        GameObject child = gameObject.FindChild(name);
        if (child == null)
        {
            LogSystem.LogError(string.Format("cannot find child {0} in window {1}", name, gameObject.name));
            return;
        }
        Slider slider_comp = child.GetComponent<Slider>();
        if (slider_comp == null)
        {
            LogSystem.Log(string.Format("cannot find Slider component for child {0}", name));
            return;
        }

        slider_comp.onValueChanged.AddListener(action);
    }

    public void BindSlider(Slider slider, UnityAction<float> action)
    {
        if (slider == null)
        {
            LogSystem.LogError(string.Format("cannot find slider in window {0}", gameObject.name));
            return;
        }

        slider.onValueChanged.AddListener(action);
    }

    /// <summary>
    /// With isClear, all earlier value-changed listeners are removed first. The name-based overload
    /// below always appends without clearing.
    /// </summary>
    public void BindToggle(Toggle component, UnityAction<bool> action, bool isClear = true)
    {
        if (isClear)
        {
            component.onValueChanged.RemoveAllListeners();
        }
        component.onValueChanged.AddListener(action);
    }

    public void BindToggle(string name, UnityAction<bool> action)
    {
        GameObject child = gameObject.FindChild(name);
        if (child == null)
        {
            LogSystem.LogError(string.Format("cannot find child {0} in window {1}", name, gameObject.name));
            return;
        }
        Toggle toggle_comp = child.GetComponent<Toggle>();
        if (toggle_comp == null)
        {
            LogSystem.Log(string.Format("cannot find Toggle component for child {0}", name));
            return;
        }

        toggle_comp.onValueChanged.AddListener(action);
    }

    public Button GetButton(string name)
    {
        GameObject child = gameObject.FindChild(name);
        if (child == null)
        {
            LogSystem.LogError(string.Format("cannot find child {0} in window {1}", name, gameObject.name));
            return null;
        }
        Button btn_comp = child.GetComponent<Button>();
        if (btn_comp == null)
        {
            LogSystem.Log(string.Format("cannot find Toggle component for child {0}", name));
        }

        return btn_comp;
    }

    public Text GetText(string name)
    {
        GameObject child = gameObject.FindChild(name);
        if (child == null)
        {
            LogSystem.LogError(string.Format("cannot find child {0} in window {1}", name, gameObject.name));
            return null;
        }
        Text btn_comp = child.GetComponent<Text>();
        if (btn_comp == null)
        {
            LogSystem.Log(string.Format("cannot find Toggle component for child {0}", name));
        }

        return btn_comp;
    }

    /// <summary>
    /// Either field can come back null when its lookup fails. Both lookups search direct children
    /// through FindChild.
    /// </summary>
    public ButtonGroup GetButtonGroup(string btnname, string textname)
    {
        ButtonGroup btnGroup = new ButtonGroup();
        btnGroup.button = GetButton(btnname);
        btnGroup.text = GetText(textname);
        return btnGroup;
    }
    /// <summary>
    /// Only the two-argument TabAction reads or writes this field. It starts as null, so the first
    /// selection has no highlight to fade out.
    /// </summary>
    protected ToggleTab lastTab;
}
