// Stand-in for the Unity engine (UnityEngine): Engine, the driver standing for Unity's player loop and input (not a Unity API), for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        const float DragThreshold = 10;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static PointerEventData s_Pointer;
        static GameObject s_Target;
        static GameObject s_Pressed;
        static GameObject s_DragObject;
        static bool s_Dragging;

        public static List<string> Log { get; } = new List<string>();
        public static List<string> Errors { get; } = new List<string>();
        public static bool HasQuit { get; private set; }

        // The live scene root objects, in creation order.
        public static List<GameObject> Roots
        {
            get { return s_Objects.FindAll(o => !o.m_Destroyed && o.m_Transform.m_Parent == null); }
        }

        // One frame: physics, Start then Update (behaviours added during the frame wait for the next), coroutines,
        // end-of-frame destroys, then time advances.
        public static void Frame()
        {
            Input.s_Down.Clear();
            Input.s_Down.UnionWith(Input.s_Pending);
            Input.s_Pending.Clear();
            // Physics steps once each frame here, before Start and Update. Unity runs its fixed
            // steps on their own clock, which can mean zero or several of them in one frame.
            Physics2D.Step();
            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.m_Live && !b.m_Started)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.m_Live && b.m_Started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                }
                else if (!(c.m_Routine.Current is Coroutine inner && !inner.m_Done))
                {
                    // Only an unfinished Coroutine holds a routine back. Any other yielded value
                    // resumes it the next frame, whereas in Unity a WaitForSeconds keeps it
                    // waiting for that time.
                    Step(c);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            while (s_DestroyQueue.Count > 0)
            {
                Object[] queue = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in queue)
                {
                    DestroyNow(o);
                }
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Time.Advance();
            Input.s_Down.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Input.GetKeyDown(key) is true during the next Frame().
        public static void PressKey(KeyCode key)
        {
            Input.s_Pending.Add(key);
        }

        // Handlers are found on the target or its nearest ancestor that has one, as Unity's event system does.
        public static void PointerDown(GameObject target, Vector2 screenPos)
        {
            Input.s_MousePosition = screenPos;
            s_Pointer = new PointerEventData(null) { position = screenPos, pressPosition = screenPos };
            s_Target = target;
            s_Dragging = false;
            // Unity also sends OnInitializePotentialDrag to the drag handler at the press; this
            // driver never does.
            s_DragObject = Handler<IDragHandler>(target);
            s_Pressed = Handler<IPointerDownHandler>(target);
            if (s_Pressed != null)
            {
                Execute<IPointerDownHandler>(s_Pressed, h => h.OnPointerDown(s_Pointer));
            }
            else
            {
                s_Pressed = Handler<IPointerClickHandler>(target);
            }
        }

        // Moves the finger; past the drag threshold a drag handler under the press begins dragging, as in Unity
        // (and a different pressed object is released without a click).
        public static void PointerMove(Vector2 screenPos)
        {
            Vector2 last = Input.s_MousePosition;
            Input.s_MousePosition = screenPos;
            if (s_Pointer == null)
            {
                return;
            }
            s_Pointer.position = screenPos;
            s_Pointer.delta = screenPos - last;
            if (s_DragObject != null && !s_Dragging && (screenPos - s_Pointer.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                s_Dragging = true;
                Execute<IBeginDragHandler>(s_DragObject, h => h.OnBeginDrag(s_Pointer));
                if (s_Pressed != null && !ReferenceEquals(s_Pressed, s_DragObject))
                {
                    Execute<IPointerUpHandler>(s_Pressed, h => h.OnPointerUp(s_Pointer));
                    s_Pressed = null;
                }
            }
            if (s_Dragging)
            {
                Execute<IDragHandler>(s_DragObject, h => h.OnDrag(s_Pointer));
            }
        }

        // OnPointerUp to the pressed object, then OnPointerClick if it is the click handler under the finger.
        public static void PointerUp()
        {
            if (s_Pointer == null)
            {
                return;
            }
            if (s_Pressed != null)
            {
                Execute<IPointerUpHandler>(s_Pressed, h => h.OnPointerUp(s_Pointer));
                if (ReferenceEquals(Handler<IPointerClickHandler>(s_Target), s_Pressed))
                {
                    Execute<IPointerClickHandler>(s_Pressed, h => h.OnPointerClick(s_Pointer));
                }
            }
            if (s_Dragging)
            {
                Execute<IEndDragHandler>(s_DragObject, h => h.OnEndDrag(s_Pointer));
            }
            s_Pointer = null;
            s_Target = s_Pressed = s_DragObject = null;
            s_Dragging = false;
        }

        // OnBeginDrag, frames × (OnDrag with delta / frames, Frame()), OnEndDrag.
        public static void Drag(GameObject target, Vector2 delta, int frames = 10)
        {
            // Unlike a real finger, this involves no press, release, click or drag threshold:
            // OnBeginDrag fires at once, even for a delta of a few pixels.
            GameObject dragged = Handler<IDragHandler>(target);
            frames = Math.Max(1, frames);
            Vector2 position = Input.s_MousePosition;
            PointerEventData data = new PointerEventData(null) { position = position, pressPosition = position };
            if (dragged != null)
            {
                Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            }
            for (int i = 0; i < frames; i++)
            {
                position += delta / frames;
                Input.s_MousePosition = position;
                data.position = position;
                data.delta = delta / frames;
                if (dragged != null)
                {
                    Execute<IDragHandler>(dragged, h => h.OnDrag(data));
                }
                Frame();
            }
            if (dragged != null)
            {
                Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            }
        }

        // OnApplicationQuit to every live behaviour, then the run has ended.
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
            HasQuit = true;
        }

        // Destroys every scene object at once and starts time, input and the logs afresh.
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && Roots.Count > 0; pass++)
            {
                foreach (GameObject root in Roots)
                {
                    DestroyNow(root);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Coroutines.Clear();
            Time.Reset();
            Input.s_MousePosition = Vector3.zero;
            Input.s_Down.Clear();
            Input.s_Pending.Clear();
            s_Pointer = null;
            s_Target = s_Pressed = s_DragObject = null;
            s_Dragging = false;
            HasQuit = false;
            Log.Clear();
            Errors.Clear();
        }

        internal static void Write(int level, string message)
        {
            Log.Add(message);
            if (level < 2)
            {
                Console.WriteLine(level == 0 ? message : "Warning: " + message);
                return;
            }
            Errors.Add(message);
            Console.Error.WriteLine("Error: " + message);
        }

        internal static GameObject Find(string name)
        {
            // The leading '/' is dropped, so "/A/B" also matches an A that has a parent. In
            // Unity's GameObject.Find, a leading '/' requires A to be a root object.
            string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && go.name == path[0])
                {
                    Transform found = path.Length > 1 ? go.m_Transform.Find(path[1]) : go.m_Transform;
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        internal static void QueueDestroy(Object o)
        {
            if (!s_DestroyQueue.Contains(o))
            {
                s_DestroyQueue.Add(o);
            }
        }

        // OnDisable then OnDestroy, for the object's children too; then it equals null and leaves its parent.
        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed)
            {
                return;
            }
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            List<Component> components = new List<Component>();
            List<GameObject> tree = new List<GameObject>();
            if (o is GameObject root)
            {
                Collect(root, tree);
                tree.ForEach(go => components.AddRange(go.m_Components));
            }
            else if (o is Component c)
            {
                components.Add(c);
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb.m_Live)
                {
                    mb.m_Live = false;
                    Send(mb, "OnDisable");
                }
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            components.ForEach(c => c.m_Destroyed = true);
            tree.ForEach(go => go.m_Destroyed = true);
            o.m_Destroyed = true;
            if (o is GameObject destroyed)
            {
                destroyed.m_Transform.m_Parent?.m_Children.Remove(destroyed.m_Transform);
            }
            else
            {
                ((Component)o).gameObject.m_Components.Remove((Component)o);
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.gameObject, tree);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            Step(c);
            if (!c.m_Done)
            {
                s_Coroutines.Add(c);
            }
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                c.m_Done = !c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                c.m_Done = true;
                Debug.LogException(e);
            }
        }

        internal static void SendAll(GameObject go, string message, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    Send(mb, message, arg);
                }
            }
        }

        // Calls the most-derived declaration of a life-cycle method, private ones included; exceptions are logged.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null)
            {
                return;
            }
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] p = m.GetParameters();
                    // Only methods with no parameter or one Collision2D parameter are found. A
                    // Collider2D message such as OnTriggerEnter2D, which Unity would call, is
                    // never found here.
                    if (m.Name == name && !m.IsGenericMethodDefinition && (p.Length == 0 || (p.Length == 1 && p[0].ParameterType == typeof(Collision2D))))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.m_Parent)
            {
                if (t.gameObject.m_Components.Exists(c => Receives<T>(c)))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static bool Receives<T>(Component c)
        {
            return c is T && (!(c is Behaviour b) || b.isActiveAndEnabled);
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (Receives<T>(c))
                {
                    try
                    {
                        call((T)(object)c);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
