// Stand-in for the Unity engine (UnityEngine): plain 2D physics (Rigidbody2D under gravity and forces, BoxCollider2D boxes, OnCollisionEnter2D); no Unity here, it acts as Unity documents for what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        const float Skin = 1e-3f;

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        // One step per frame on scaled time: a body moves, or stops at the first box in its way (velocity zero);
        // a contact that begins sends OnCollisionEnter2D to both objects and lasts until the body moves off.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0)
            {
                return;
            }
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.activeInHierarchy)
                {
                    bodies.AddRange(go.GetComponents<Rigidbody2D>());
                    boxes.AddRange(go.GetComponents<BoxCollider2D>());
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                if (body == null || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector2 v = body.velocity + gravity * (body.gravityScale * dt) + body.m_Force * (Time.Step / body.mass);
                body.m_Force = Vector2.zero;
                Vector2 move = v * dt;
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                float allowed = 1;
                List<BoxCollider2D> hits = new List<BoxCollider2D>();
                if (own != null && own.isActiveAndEnabled)
                {
                    foreach (BoxCollider2D other in boxes)
                    {
                        if (other == null || other.gameObject == body.gameObject || !other.isActiveAndEnabled)
                        {
                            continue;
                        }
                        float enter = Sweep(own, move, other);
                        if (enter < allowed - 1e-6f)
                        {
                            allowed = enter;
                            hits.Clear();
                        }
                        if (enter <= allowed + 1e-6f)
                        {
                            hits.Add(other);
                        }
                    }
                }
                Transform t = body.transform;
                if (hits.Count == 0)
                {
                    t.position = t.position + (Vector3)move;
                    body.velocity = v;
                    body.m_Contacts.Clear();
                    continue;
                }
                t.position = t.position + (Vector3)(move * Math.Max(0, allowed - Skin / move.magnitude));
                // Unity keeps the motion along the contact surface, can bounce or push bodies
                // apart, and also sends OnCollisionStay2D and OnCollisionExit2D. This stub stops
                // the body dead on any hit and sends only OnCollisionEnter2D.
                body.velocity = Vector2.zero;
                body.m_Contacts.RemoveWhere(c => !hits.Contains(c));
                foreach (BoxCollider2D other in hits)
                {
                    if (body.m_Contacts.Add(other))
                    {
                        Engine.SendAll(body.gameObject, "OnCollisionEnter2D", new Collision2D(other));
                        Engine.SendAll(other.gameObject, "OnCollisionEnter2D", new Collision2D(own));
                    }
                }
            }
        }

        // The fraction of the move at which box a, moving by d, first touches box b; +infinity when it does not
        // (or when they already overlap).
        static float Sweep(BoxCollider2D a, Vector2 d, BoxCollider2D b)
        {
            Vector2 p = a.Center - b.Center;
            // Box sizes here ignore the transform's scale, and the collider has no offset or
            // rotation, whereas Unity's BoxCollider2D follows all three.
            float hx = (Math.Abs(a.size.x) + Math.Abs(b.size.x)) / 2;
            float hy = (Math.Abs(a.size.y) + Math.Abs(b.size.y)) / 2;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            if (!Axis(p.x, d.x, hx, ref enter, ref exit) || !Axis(p.y, d.y, hy, ref enter, ref exit))
            {
                return float.PositiveInfinity;
            }
            // Boxes that already overlap give +infinity, so the body passes through them, whereas
            // Unity would push them apart.
            return enter >= 0 && enter < 1 && enter < exit ? enter : float.PositiveInfinity;
        }

        static bool Axis(float p, float d, float h, ref float enter, ref float exit)
        {
            if (d == 0)
            {
                return Math.Abs(p) < h;
            }
            float t1 = (-h - p) / d;
            float t2 = (h - p) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        internal Vector2 m_Force;
        internal readonly HashSet<BoxCollider2D> m_Contacts = new HashSet<BoxCollider2D>();

        [SerializeField]
        float m_Mass = 1;

        [field: SerializeField]
        public float gravityScale { get; set; } = 1;

        [field: SerializeField]
        public Vector2 velocity { get; set; }

        [field: SerializeField]
        public bool useAutoMass { get; set; }

        // With useAutoMass, the mass is the area of the body's box.
        public float mass
        {
            get
            {
                BoxCollider2D box = useAutoMass ? GetComponent<BoxCollider2D>() : null;
                float area = box != null ? Math.Abs(box.size.x * box.size.y) : 0;
                return area > 0 ? area : m_Mass;
            }
            set { m_Mass = value; }
        }

        // Δv = force / mass × 1/60 at the next physics step.
        public void AddForce(Vector2 force)
        {
            m_Force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        internal Vector2 Center
        {
            get { return transform.position; }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [field: SerializeField]
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        // The other object's collider.
        public Collider2D collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }
}
