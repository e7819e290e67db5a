/*
 * Tests UIBase button and tab binding by simulating clicks and advancing engine time inside a
 * GameSession. Clicks call Button.OnPointerClick directly, and Engine.Run moves time on so
 * cooldowns end and tab changes settle before the asserts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UIBaseTests
{
    /// <summary>
    /// The pointer event is built with no event system, which is enough to fire the button's click
    /// handler.
    /// </summary>
    private static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(null));
    }

    /// <summary>
    /// Makes a tab from new objects for its button, label, highlight image, off marker and panel,
    /// so each tab's state can be read separately.
    /// </summary>
    private static ToggleTab Tab(string name)
    {
        return new ToggleTab
        {
            m_TabBtn = new GameObject(name).AddComponent<Button>(),
            m_TabText = new GameObject(name + "Label").AddComponent<Text>(),
            m_ActiveObj = new GameObject(name + "On").AddComponent<Image>(),
            m_NoActiveObj = new GameObject(name + "Off"),
            m_TabPanel = new GameObject(name + "Panel"),
        };
    }

    [Fact]
    public void ACooldownButtonIsOffForItsCoolTime()
    {
        using (new GameSession())
        {
            UIBase window = new GameObject("Window").AddComponent<UIBase>();
            Button cool = new GameObject("Cool").AddComponent<Button>();
            Button plain = new GameObject("Plain").AddComponent<Button>();
            int clicks = 0;
            // The first button shakes and has a 1-second cooldown; the second uses the defaults.
            // Trace: cool +1, plain +10, the second cool click is lost while the button is off,
            // and the click after 1.1 s adds 1, giving 12.
            window.BindButton(cool, () => clicks++, UIBase.ButtonAniType.shake, true, 1f);
            window.BindButton(plain, () => clicks += 10);

            Click(cool);
            Click(plain);
            Assert.False(cool.interactable);
            Assert.True(plain.interactable);
            Click(cool);
            // 0.9 s is still inside the 1-second cooldown; the next 0.2 s takes it past the end.
            Engine.Run(0.9f);
            Assert.False(cool.interactable);
            Engine.Run(0.2f);
            Assert.True(cool.interactable);
            Click(cool);
            Assert.Equal(12, clicks);
        }
    }

    [Fact]
    public void TabsSwitchPanelsAndHighlightsUnlessVetoed()
    {
        using (new GameSession())
        {
            UIBase window = new GameObject("Window").AddComponent<UIBase>();
            ToggleTab[] tabs = { Tab("A"), Tab("B"), Tab("C") };
            string switched = null;
            tabs[0].m_ToggleAction = () => switched = "A";
            tabs[1].m_ToggleAction = () => switched = "B";
            tabs[2].m_ToggleAction = () => switched = "C";
            // Returning false from the enable check vetoes every switch to tab C.
            tabs[2].m_ToggleEnableAction = () => false;
            window.BindTab(tabs);

            Click(tabs[1].m_TabBtn);
            Engine.Run(0.3f);
            Click(tabs[0].m_TabBtn);
            Engine.Run(0.3f);
            Assert.Equal("A", switched);
            Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(tabs, t => t.m_TabPanel.activeSelf));
            Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(tabs, t => t.m_ActiveObj.gameObject.activeSelf));
            Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(tabs, t => t.m_NoActiveObj.activeSelf));
            // The chosen tab's highlight ends fully opaque once time has run on.
            Assert.Equal(1f, tabs[0].m_ActiveObj.color.a);

            // Clicking the vetoed tab changes nothing: the action is not called, and panels and
            // off markers stay as they were.
            Click(tabs[2].m_TabBtn);
            Engine.Run(0.3f);
            Assert.Equal("A", switched);
            Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(tabs, t => t.m_TabPanel.activeSelf));
            Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(tabs, t => t.m_NoActiveObj.activeSelf));

            // A tab without a highlight can still be left for another.
            tabs[0].m_ActiveObj = null;
            // With tab A's highlight removed, switching to B still calls its action and shows only
            // B's panel.
            Click(tabs[1].m_TabBtn);
            Assert.Equal("B", switched);
            Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(tabs, t => t.m_TabPanel.activeSelf));
        }
    }

    [Fact]
    public void SharedHighlightMovesUnderTheChosenTab()
    {
        using (new GameSession())
        {
            UIBase window = new GameObject("Window").AddComponent<UIBase>();
            ToggleTab[] tabs = { Tab("A"), Tab("B") };
            tabs[0].m_TabText.text = "First";
            tabs[1].m_TabText.text = "Second";
            Image activeImg = new GameObject("ActiveImg").AddComponent<Image>();
            Text activeText = new GameObject("ActiveText").AddComponent<Text>();
            // The shared image and text are handed in, so one highlight moves between the tabs
            // instead of each tab lighting its own.
            window.BindTab(tabs, activeImg, activeText);

            Click(tabs[0].m_TabBtn);
            Click(tabs[1].m_TabBtn);
            Assert.Equal(new[] { false, true }, System.Array.ConvertAll(tabs, t => t.m_TabPanel.activeSelf));
            // The chosen tab's button becomes the parent of both shared objects, and the shared
            // text takes that tab's label.
            Assert.Same(tabs[1].m_TabBtn.transform, activeImg.transform.parent);
            Assert.Same(tabs[1].m_TabBtn.transform, activeText.transform.parent);
            Assert.Equal("Second", activeText.text);
            // The chosen tab's own label is hidden while the shared text stands in for it; the
            // other tab's label stays shown.
            Assert.Equal(new[] { true, false }, System.Array.ConvertAll(tabs, t => t.m_TabText.gameObject.activeSelf));
        }
    }
}
