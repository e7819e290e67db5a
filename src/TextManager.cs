/*
 * Localized string lookup. Init clears the dictionary and loads the language table for
 * languageType, copying each row's Key and Value in. GetString returns the translation or else the
 * key itself, and SetQueryString routes LanguageText.moQuery to GetString. Until the load callback
 * fills the dictionary, lookups return keys unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiteTo.Dralatra.Templates;

public class TextManager
{
    public static Dictionary<string, string> mLanguageStringDict = new Dictionary<string, string>();

    /// <summary>
    /// 添加读取语言表的方法
    /// </summary>
    public static void SetQueryString()
    {
        LanguageText.moQuery = GetString;
    }

    /// <summary>
    /// 每次更改语言重新读表
    /// </summary>
    /// <param name="languageType"></param>
    public static void Init(string languageType)
    {
        mLanguageStringDict.Clear();
        ResourceManager.LoadRes(UtilTools.StringBuilder("Language/", languageType, "LanguageString"), (param) =>
        {
            if (param != null)
            {
                var languageDict = param[0] as TemplateDict<string, TxtTemplate>;
                for (int i = 0; i < languageDict.data.Length; i++)
                {
                    var item = languageDict.data[i];
                    // Indexer assignment lets a later duplicate key overwrite an earlier one,
                    // unlike TemplateDict, which keeps the first.
                    mLanguageStringDict[item.Key] = item.Value;
                }
            }
        });
        SetQueryString();
    }

    public static string GetString(string key)
    {
        // A null key returns null before reaching TryGetValue, which would throw on it.
        if (key == null) return key;

        string strValue = null;
        if (mLanguageStringDict.TryGetValue(key, out strValue))
        {
            return strValue;
        }
        else
        {
            return key;
        }
    }

    /// <summary>
    /// 退出App清空当前显示的语言内容
    /// </summary>
    public static void clearAllData()
    {
        mLanguageStringDict.Clear();
    }
}

public class LanguageStringData : TemplateDict<string, TxtTemplate>
{
}
