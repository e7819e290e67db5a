// Stand-in for the Unity engine (UnityEngine): GameObject and its components and active state; no Unity here, it acts as Unity documents for what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;
        string m_Tag = "Untagged";

        public GameObject(string name = "New Game Object") : this(name, false, false)
        {
        }

        // Assets (made by Resources) are not in the scene: no life cycle, not found by Find.
        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            if (!asset)
            {
                Engine.s_Objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag in this stub, while Unity throws for a tag that is
            // not defined in the project's tag list.
            set { m_Tag = value; }
        }

        public void SetActive(bool value)
        {
            if (m_Active != value)
            {
                m_Active = value;
                Refresh();
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform))
                {
                    UseRectTransform();
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            Component c = AddInternal(componentType);
            if (c is EventSystems.UIBehaviour)
            {
                UseRectTransform();
            }
            if (c is MonoBehaviour mb)
            {
                mb.RefreshLive();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return m_Components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // A component made and attached without waking it (Instantiate and the prefab loader wake the tree later).
        internal Component AddInternal(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset && c is MonoBehaviour mb)
            {
                Engine.s_Behaviours.Add(mb);
            }
        }

        // Sends Awake/OnEnable/OnDisable where a behaviour's active-and-enabled state changed, children too.
        internal void Refresh()
        {
            if (m_IsAsset)
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.RefreshLive();
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        // UI objects carry a RectTransform, as Unity's UI components require.
        void UseRectTransform()
        {
            if (m_Transform is RectTransform)
            {
                return;
            }
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_LocalEuler = old.m_LocalEuler;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            if (old.m_Parent != null)
            {
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            }
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
        }
    }
}
