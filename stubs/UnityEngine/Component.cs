// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (life cycle, coroutines) and Canvas; no Unity here, it acts as Unity documents for what the game calls.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    (this as MonoBehaviour)?.RefreshLive();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Live;
        internal bool m_Awoken;
        internal bool m_Started;

        // Runs the routine to its first yield now; `yield return null` resumes it next frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        // Awake the first time the behaviour is active and enabled in the scene, then OnEnable/OnDisable as that changes.
        internal void RefreshLive()
        {
            bool live = !m_Destroyed && !m_GameObject.m_IsAsset && isActiveAndEnabled;
            if (live == m_Live)
            {
                return;
            }
            m_Live = live;
            if (!live)
            {
                Engine.Send(this, "OnDisable");
                return;
            }
            // Awake waits here until the behaviour is also enabled. In Unity, Awake runs for a
            // disabled MonoBehaviour as soon as its GameObject is active; only OnEnable waits for
            // the component to be enabled.
            if (!m_Awoken)
            {
                m_Awoken = true;
                Engine.Send(this, "Awake");
                if (!m_Live)
                {
                    return;
                }
            }
            Engine.Send(this, "OnEnable");
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    // No rendering: a canvas only holds its sorting order.
    public sealed class Canvas : Behaviour
    {
        [field: SerializeField]
        public bool overrideSorting { get; set; }

        [field: SerializeField]
        public int sortingOrder { get; set; }
    }
}
