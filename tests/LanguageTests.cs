/*
 * Checks translation inside a fresh GameSession: TextManager.GetString gives the English text of a
 * known key, returns an unknown key as given and null as null, and a LanguageText translates its
 * starting m_UIString and later text only when bTransferred is set.
 */
using UnityEngine;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void GetStringTranslatesKnownKeysAndReturnsOthersUnchanged()
    {
        using (new GameSession())
        {
            Assert.Equal("Time Mode", TextManager.GetString("TimeMode"));
            Assert.Equal("NoSuchKey", TextManager.GetString("NoSuchKey"));
            Assert.Null(TextManager.GetString(null));
        }
    }

    [Fact]
    public void OnlyATransferredLanguageTextTranslatesItsKey()
    {
        using (new GameSession())
        {
            LanguageText translated = NewText(true);
            Assert.Equal("Time Mode", translated.text);
            translated.text = "FreeMode";
            Assert.Equal("Free Mode", translated.text);

            LanguageText plain = NewText(false);
            // The untransferred label starts empty even though m_UIString was set before it was
            // enabled, and text assigned to it later is kept as written.
            Assert.Equal(string.Empty, plain.text);
            plain.text = "FreeMode";
            Assert.Equal("FreeMode", plain.text);
        }
    }

    // Set up inactive, as a view is, then enabled.
    private static LanguageText NewText(bool transferred)
    {
        GameObject go = new GameObject("Label");
        go.SetActive(false);
        LanguageText text = go.AddComponent<LanguageText>();
        text.bTransferred = transferred;
        text.m_UIString = "TimeMode";
        go.SetActive(true);
        return text;
    }
}
