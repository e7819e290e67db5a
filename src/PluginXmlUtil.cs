/*
 * XML helpers over XmlSerializer that build a serializer for the given type on each call; MyList
 * gives generic lists the root element name "Object".
 */
using System;
using System.IO;
using System.Xml.Serialization;

public class PluginXmlUtil
{
    /// <summary>
    /// 从字符串反序列化
    /// </summary>
    /// <param name="type"></param>
    /// <param name="xml"></param>
    /// <returns></returns>
    public static object Deserialize(Type type, string xml)
    {
        using (StringReader sr = new StringReader(xml))
        {
            XmlSerializer xmldes = new XmlSerializer(type);
            return xmldes.Deserialize(sr);
        }
    }

    /// <summary>
    /// 从Streaming路径读取数据反序列化
    /// </summary>
    /// <param name="type"></param>
    /// <param name="stream"></param>
    /// <returns></returns>
    public static object Deserialize(Type type, Stream stream)
    {
        // The stream stays open and owned by the caller, and reading starts at its current
        // position.
        XmlSerializer xmldes = new XmlSerializer(type);
        return xmldes.Deserialize(stream);
    }

    /// <summary>
    /// 序列化数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string Serializer(Type type, object obj)
    {
        MemoryStream stream = new MemoryStream();
        XmlSerializer xml = new XmlSerializer(type);
        try
        {
            //序列化对象
            xml.Serialize(stream, obj);
        }
        catch (InvalidOperationException)
        {
            throw;
        }
        // Serialize leaves the position at the end, so without rewinding ReadToEnd would return an
        // empty string.
        stream.Position = 0;
        StreamReader sr = new StreamReader(stream);
        string str = sr.ReadToEnd();

        sr.Dispose();
        stream.Dispose();

        return str;
    }

}

/// <summary>
/// A list of T read or written under the root element &lt;Object&gt;, for example
/// &lt;Object&gt;&lt;Spinner .../&gt;&lt;/Object&gt; for SpinnerProperty rows.
/// </summary>
[Serializable]
[XmlRoot("Object")]
public class MyList<T> : System.Collections.Generic.List<T>
{
}
