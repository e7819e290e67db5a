/*
 * Keyed data tables stored as ScriptableObject assets. TemplateData offers no-op hooks, and
 * TemplateDict<K, T> keeps rows in data. Those rows are filled from XML by Build or BuildString,
 * from line text by BuildIni, or by Unity when the asset is loaded. Init then builds dataMap from
 * each row's GetKey, and GetTemplate, HasTemplate, Visit, Query and QueryAll read that map, so
 * they see nothing until Init has run; GetData and GetAll read data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Assets.Scripts.Launch.Template;

[Serializable]
public class TemplateData : ScriptableObject
{

    public virtual void Build(TextAsset text)
    { }
    public virtual void BuildString(string text)
    { }
    public virtual void BuildIni(string text)
    { }

    public virtual void Init()
    { }
    public virtual void InitTemplates()
    { }

    public virtual IEnumerable<System.Object> GetData()
    { yield break; }

    public virtual System.Object[] GetAll()
    {
        return null;
    }
    public virtual bool isEmpty()
    { return true; }
}

public class TemplateDict<K, T> : TemplateData
{
    public T[] data;

    /// <summary>
    /// Set to this by Init, Build and BuildString; GetData, GetTemplate and InitInternal go through
    /// it.
    /// </summary>
    protected TemplateDict<K, T> InstanceDic;

    /// <summary>
    /// Unity does not serialize a Dictionary, so a loaded asset starts with an empty map until Init
    /// fills it.
    /// </summary>
    private Dictionary<K, T> dataMap = new Dictionary<K, T>();

    public override void Init()
    {
        InstanceDic = this;
        // With no rows, the map stays empty and OnFinished is not called.
        if (InstanceDic.data != null)
            InitInternal();
    }

    public override void Build(TextAsset text)
    {
        InstanceDic = this;
        // Expects the MyList root <Object> holding one element per row under T's XML type name.
        MyList<T> list = PluginXmlUtil.Deserialize(typeof(MyList<T>), text.text) as MyList<T>;
        data = list.ToArray();
    }
    public override void BuildString(string text)
    {
        InstanceDic = this;
        MyList<T> list = PluginXmlUtil.Deserialize(typeof(MyList<T>), text) as MyList<T>;
        data = list.ToArray();
    }
    /// <summary>
    /// If the text contains "=", each "\r\n" or "\n" line splits at its first "=": "a=b=c" gives
    /// Key "a" and Value "b=c". "[n]" in a value becomes a newline. A line with an empty side, such
    /// as "a=" or "=b", is dropped. Otherwise each "\r\n" line becomes a row whose Key and Value
    /// are both the whole line.
    /// </summary>
    public override void BuildIni(string text)
    {
        List<T> list = new List<T>();
        if (text.Contains("="))
        {
            var lines = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < lines.Length; i++)
            {
                // T needs a parameterless constructor and settable string properties named Key and
                // Value, as TxtTemplate has.
                var templateData = Activator.CreateInstance<T>();
                var templateType = templateData.GetType();
                var vals = lines[i].Split(new string[] { "=" }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (vals.Length == 2)
                {
                    PropertyInfo pi = templateType.GetProperty("Key");
                    pi.SetValue(templateData, vals[0], null);
                    PropertyInfo pi1 = templateType.GetProperty("Value");
                    pi1.SetValue(templateData, vals[1].Replace("[n]","\n"), null);

                    list.Add(templateData);
                }
            }
        }
        else
        {
            var lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < lines.Length; i++)
            {
                var templateData = Activator.CreateInstance<T>();
                var templateType = templateData.GetType();
                PropertyInfo pi = templateType.GetProperty("Key");
                pi.SetValue(templateData, lines[i], null);
                PropertyInfo pi1 = templateType.GetProperty("Value");
                pi1.SetValue(templateData, lines[i], null);

                list.Add(templateData);
            }
        }
        data = list.ToArray();
    }

    public override IEnumerable<System.Object> GetData()
    {
        if (InstanceDic.data == null)
            yield break;

        foreach (var item in InstanceDic.data)
            yield return item;
        yield break;
    }
    public override bool isEmpty()
    {
        return data == null || data.Length == 0;
    }

    /// <summary>
    /// The first occurrence of a key wins; later ones are logged with their 1-based row number and
    /// skip OnRowFinished. For example, keys 1, 2, 1 map 1 to the first row and warn about row 3.
    /// OnFinished runs once after the pass.
    /// </summary>
    protected bool InitInternal()
    {
        InstanceDic.dataMap.Clear();
        int rowNumber = 0;

        foreach (var row in InstanceDic.data)
        {
            ++rowNumber;
            K key = ((ITemplate<K>)row).GetKey();

            //key duplicated
            if (InstanceDic.dataMap.ContainsKey(key))
            {
                LogSystem.LogWarning(string.Format("Dumplicated key {0} at {1} template, row {2}，<color=#FF00000>请相关策划注意！！！</color>",
                    key, typeof(T).Name, rowNumber));
                continue;
            }

            InstanceDic.dataMap.Add(key, row);
            OnRowFinished(row);
        }
        OnFinished();
        return true;
    }

    /// <summary>
    /// Calls each row's Init from data rather than the map, duplicates included; Init on the table
    /// does not do this.
    /// </summary>
    public override void InitTemplates() {
        foreach (var row in this.data) {
            ((ITemplate<K>)row).Init();
        }
    }

    protected virtual void OnRowFinished(T template)
    {
    }

    protected virtual void OnFinished()
    {
    }

    public T GetTemplate(K entry)
    {
        var template = default(T);
        // A missing key returns default(T), which is null for class rows, and logs a warning
        // unless the key prints as empty.
        if (!InstanceDic.dataMap.TryGetValue(entry, out template))
        {
            if (!string.IsNullOrEmpty(entry.ToString()))
            {
                LogSystem.LogWarning(string.Format("Can't find data with {0} at {1} template，<color=#FF00000>请相关策划注意！！！</color>", entry, typeof(T)));
            }
        }
        return template;
    }

    public T[] GetAll()
    {
        return data;
    }

    /// <summary>
    /// Reads the map directly, so it returns false for every key before Init.
    /// </summary>
    public bool HasTemplate(K entry)
    {
        return dataMap.ContainsKey(entry);
    }

    /// <summary>
    /// Walks the map values, so duplicate rows are skipped and the order follows the dictionary,
    /// not data.
    /// </summary>
    public void Visit(Action<T> func)
    {
        if (this.dataMap != null
               && func != null)
        {
            foreach (var row in this.dataMap.Values)
            {
                func(row);
            }
        }
    }

    public T[] QueryAll(Func<T, bool> func)
    {
        var list = new List<T>();
        if (this.dataMap != null
               && func != null)
        {
            foreach (var row in this.dataMap.Values)
            {
                if (func(row))
                {
                    list.Add(row);
                }
            }
        }
        // No match gives an empty array, not null.
        return list.ToArray();
    }

    /// <summary>
    /// Returns the first match in map order, or default(T) if nothing matches or func is null.
    /// </summary>
    public T Query(Func<T, bool> func)
    {
        if (this.dataMap != null
               && func != null)
        {
            foreach (var row in InstanceDic.dataMap.Values)
            {
                if (func(row))
                {
                    return row;
                }
            }
        }
        return default(T);
    }
}
