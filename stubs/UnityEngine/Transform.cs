// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy, positions without scale or rotation); no Unity here, it acts as Unity documents for what the game calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField]
        internal Vector3 m_LocalPosition;
        [SerializeField]
        internal Vector3 m_LocalScale = Vector3.one;
        [SerializeField]
        internal Vector3 m_LocalEuler;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            Vector3 world = position;
            Vector3 worldEuler = eulerAngles;
            m_Parent?.m_Children.Remove(this);
            m_Parent = null;
            if (parent != null)
            {
                Link(parent);
            }
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = worldEuler;
            }
            gameObject.Refresh();
        }

        internal void Link(Transform parent)
        {
            m_Parent = parent;
            parent.m_Children.Add(this);
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        // A direct child by name, or a child path "a/b"; inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 eulerAngles
        {
            // Euler angles are added per axis down the hierarchy. This matches Unity's quaternion
            // composition only when all the rotations are about one axis.
            get { return m_Parent == null ? m_LocalEuler : Wrap(m_Parent.eulerAngles + m_LocalEuler); }
            set { m_LocalEuler = Wrap(m_Parent == null ? value : value - m_Parent.eulerAngles); }
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalEuler = Wrap(m_LocalEuler + eulers);
        }

        static Vector3 Wrap(Vector3 v)
        {
            return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));
        }

        static float Wrap(float a)
        {
            return a - (float)System.Math.Floor(a / 360f) * 360f;
        }

        public void SetAsFirstSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Insert(0, this);
            }
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    // anchoredPosition is a view of localPosition here (no anchors or layout).
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
