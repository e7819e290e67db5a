// Stand-in for the Unity engine (UnityEngine): Resources.Load from the Resources folder beside the build (views as XML prefabs, tables as XmlSerializer assets, png, wav, text); no Unity here, it acts as Unity documents for what the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Extensions = { ".prefab", ".asset", ".png", ".wav", ".txt", ".xml" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The same asset object each time; null when missing. Assets are not in the scene.
        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string extension in s_Extensions)
            {
                string file = Path.Combine(folder, path + extension);
                if (!File.Exists(file))
                {
                    continue;
                }
                Object asset;
                try
                {
                    asset = Read(file, extension);
                }
                catch (Exception e)
                {
                    Debug.LogError("Resources: cannot read " + file + ": " + e.Message);
                    return null;
                }
                if (asset != null)
                {
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    s_Cache[path] = asset;
                }
                return asset;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        static Object Read(string file, string extension)
        {
            switch (extension)
            {
                case ".prefab":
                    return Build(XDocument.Load(file).Root, null);
                case ".asset":
                    return ReadAsset(file);
                case ".png":
                    return ReadPng(file);
                case ".wav":
                    return ReadWav(file);
                default:
                    return new TextAsset(File.ReadAllText(file));
            }
        }

        // <GameObject name tag active position>: child GameObjects are children, other elements components
        // whose attributes set their fields or properties.
        static GameObject Build(XElement e, Transform parent)
        {
            GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject", true, true);
            if (parent != null)
            {
                go.m_Transform.Link(parent);
            }
            go.tag = (string)e.Attribute("tag") ?? go.tag;
            go.m_Active = (bool?)e.Attribute("active") ?? true;
            if (e.Attribute("position") != null)
            {
                go.m_Transform.m_LocalPosition = (Vector3)Parse(e.Attribute("position").Value, typeof(Vector3));
            }
            foreach (XElement child in e.Elements())
            {
                string typeName = child.Name.LocalName;
                if (typeName == "GameObject")
                {
                    Build(child, go.m_Transform);
                    continue;
                }
                Component c = go.m_Transform;
                if (typeName != "RectTransform" && typeName != "Transform")
                {
                    // Component types are matched by simple class name, and the first match across
                    // the searched assemblies wins. Unity instead links each script by its asset
                    // identity.
                    Type type = FindType(typeName, typeof(Component));
                    if (type == null)
                    {
                        Debug.LogError("Resources: no component type " + typeName);
                        continue;
                    }
                    c = go.AddInternal(type);
                }
                foreach (XAttribute a in child.Attributes())
                {
                    SetMember(c, a.Name.LocalName, a.Value);
                }
            }
            return go;
        }

        static void SetMember(object target, string member, string text)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(member, Members);
                if (p != null && p.GetSetMethod(true) != null)
                {
                    p.SetValue(target, Parse(text, p.PropertyType));
                    return;
                }
                FieldInfo f = t.GetField(member, Members);
                if (f != null)
                {
                    f.SetValue(target, Parse(text, f.FieldType));
                    return;
                }
            }
            Debug.LogError("Resources: " + target.GetType().Name + " has no member " + member);
        }

        static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            float[] v = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)
                ? text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
            if (type == typeof(Vector2))
            {
                return new Vector2(v[0], v[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
            }
            if (type == typeof(Color))
            {
                return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // The root element names a ScriptableObject subclass; XmlSerializer reads the rest.
        static Object ReadAsset(string file)
        {
            string root;
            using (XmlReader reader = XmlReader.Create(file))
            {
                reader.MoveToContent();
                root = reader.LocalName;
            }
            Type type = FindType(root, typeof(ScriptableObject));
            if (type == null)
            {
                Debug.LogError("Resources: no ScriptableObject type " + root);
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                // XmlSerializer fills only public fields and public read-write properties. Unity's
                // serializer also restores private [SerializeField] fields.
                return (Object)new XmlSerializer(type).Deserialize(stream);
            }
        }

        // Width and height from the IHDR header.
        static Object ReadPng(string file)
        {
            byte[] h = new byte[24];
            int read;
            using (FileStream stream = File.OpenRead(file))
            {
                read = stream.Read(h, 0, h.Length);
            }
            bool ok = read == 24 && Encoding.ASCII.GetString(h, 12, 4) == "IHDR";
            // Only the width and height are read, and no pixels are decoded, unlike Unity's
            // Texture2D, which holds the image data.
            return new Texture2D(ok ? BigEndian(h, 16) : 0, ok ? BigEndian(h, 20) : 0);
        }

        static int BigEndian(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        // Length = data size / byte rate, from the RIFF chunks.
        static Object ReadWav(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int byteRate = 0;
            long data = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt " && i + 16 <= b.Length - 4)
                {
                    byteRate = BitConverter.ToInt32(b, i + 16);
                }
                else if (id == "data")
                {
                    data = size;
                }
                if (size < 0)
                {
                    break;
                }
                i += 8 + size + (size & 1);
            }
            // Only the clip length is worked out, and no samples are decoded, unlike Unity's
            // AudioClip.
            return new AudioClip(byteRate > 0 ? (float)data / byteRate : 0);
        }

        // A class by its simple name, in the stand-in or in an assembly that uses it.
        internal static Type FindType(string name, Type baseType)
        {
            string key = baseType.Name + ":" + name;
            if (s_Types.TryGetValue(key, out Type found))
            {
                return found;
            }
            Assembly stubs = typeof(Object).Assembly;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || (asm != stubs && !asm.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name)))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                found = types.FirstOrDefault(t => t != null && t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t));
                if (found != null)
                {
                    s_Types[key] = found;
                    return found;
                }
            }
            return null;
        }
    }
}
