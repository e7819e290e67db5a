// Stand-in for the Unity engine (UnityEngine): Object (name, Destroy, Instantiate, Unity's null check), ScriptableObject and the serialization attributes; no Unity here, it acts as Unity documents for what the game calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

        readonly int m_InstanceID = ++s_NextId;
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        // The only public instance member, so that XmlSerializer can read ScriptableObject subclasses.
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            GameObject owner = obj as GameObject ?? (obj as Component)?.gameObject;
            if (owner != null && owner.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            Engine.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true);
        }

        static Object Clone(Object original, Transform parent, bool hasParent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is Component c)
            {
                GameObject copy = CloneTree(c.gameObject, parent, hasParent);
                return copy.m_Components[c.gameObject.m_Components.IndexOf(c)];
            }
            return CloneTree((GameObject)original, parent, hasParent);
        }

        // A fresh object tree: components made with their constructors, then their serialized fields copied
        // (references into the copied tree re-pointed at the copies); then it wakes in the scene.
        static GameObject CloneTree(GameObject original, Transform parent, bool hasParent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copied = new List<Component>();
            GameObject root = CopyObjects(original, map, copied);
            foreach (Component c in copied)
            {
                CopyFields(c, map[c], map);
            }
            root.name = original.name + "(Clone)";
            if (hasParent && parent != null)
            {
                root.m_Transform.Link(parent);
            }
            else if (!hasParent)
            {
                root.m_Transform.m_LocalPosition = original.transform.position;
                root.m_Transform.m_LocalEuler = original.transform.eulerAngles;
            }
            root.Refresh();
            return root;
        }

        static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map, List<Component> copied)
        {
            GameObject go = new GameObject(original.name, false, original.transform is RectTransform);
            go.m_Active = original.m_Active;
            go.tag = original.tag;
            map[original] = go;
            foreach (Component c in original.m_Components)
            {
                map[c] = c is Transform ? go.m_Transform : go.AddInternal(c.GetType());
                copied.Add(c);
            }
            foreach (Transform child in original.m_Transform.m_Children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map, copied);
                childCopy.m_Transform.Link(go.m_Transform);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                object value = field.GetValue(from);
                if (value is Object o && map.TryGetValue(o, out Object copy))
                {
                    value = copy;
                }
                field.SetValue(to, value);
            }
        }

        // Fields Unity would serialize that hold values, strings or Object references.
        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_SerializedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
                    Type ft = f.FieldType;
                    // Reference-typed fields other than Object references are not copied here,
                    // such as arrays, lists and Serializable classes, so the clone keeps what its
                    // constructor made. Unity deep-copies such fields when it instantiates.
                    if (serialized && !f.IsInitOnly && (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_SerializedFields[type] = fields;
            return fields;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Only the constructor runs in this stub, while Unity's CreateInstance also sends
            // Awake and OnEnable to the new ScriptableObject.
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        /// <summary>
        /// The line counts are dropped here, while Unity keeps them in the attribute's minLines and
        /// maxLines fields.
        /// </summary>
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
