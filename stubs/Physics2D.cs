// Stand-in for Unity's 2D physics: bodies move their transform, and each fixed step finds the
// colliders that start to overlap (circles and rotated boxes) and sends the enter messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation2D { None, Interpolate }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Stored only and never read here, while Unity smooths the drawn position between physics
        /// steps when it is set to Interpolate.
        /// </summary>
        public RigidbodyInterpolation2D interpolation;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // Degrees about z.
        public float rotation
        {
            get { return transform.rotation.zAngle; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        internal Collider2D other;
        internal Vector2 point;

        public GameObject gameObject { get { return other.gameObject; } }
        public Transform transform { get { return other.transform; } }

        /// <summary>
        /// Fills at most one contact, the point found by the overlap test, while Unity can report
        /// two contacts for one 2D collision.
        /// </summary>
        public int GetContacts(ContactPoint2D[] contacts)
        {
            if (contacts.Length == 0) return 0;
            contacts[0].point = point;
            return 1;
        }
    }

    internal static class Physics2D
    {
        /// <summary>
        /// Only enter messages are sent, with no stay or exit messages and no pushing apart, and a
        /// pair raises them with no Rigidbody2D present, unlike Unity, which needs one on either
        /// side.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Engine.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D, Vector2)> entered = new List<(Collider2D, Collider2D, Vector2)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 point;
                    if (a.gameObject == b.gameObject || !Overlap(a, b, out point)) continue;
                    now.Add((a, b));
                    if (!Engine.contacts.Contains((a, b))) entered.Add((a, b, point));
                }
            }
            Engine.contacts.Clear();
            Engine.contacts.UnionWith(now);
            foreach (var (a, b, point) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendTo(a, "OnTriggerEnter2D", b);
                    SendTo(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendTo(a, "OnCollisionEnter2D", new Collision2D { other = b, point = point });
                    SendTo(b, "OnCollisionEnter2D", new Collision2D { other = a, point = point });
                }
            }
        }

        static void SendTo(Collider2D c, string message, object arg)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour mb in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.live) Engine.Send(mb, message, arg);
        }

        struct Box
        {
            public Vector2 center, half;
            public float angle;
        }

        static Box ToBox(BoxCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return new Box
            {
                center = c.transform.position,
                half = new Vector2(Math.Abs(c.size.x * s.x) / 2, Math.Abs(c.size.y * s.y) / 2),
                angle = c.transform.rotation.zAngle * Mathf.PI / 180
            };
        }

        static Vector2 Turn(Vector2 v, float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }

        static float Radius(CircleCollider2D c)
        {
            Vector3 s = c.transform.lossyScale;
            return c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        static bool Overlap(Collider2D a, Collider2D b, out Vector2 point)
        {
            point = new Vector2();
            if (a is CircleCollider2D && b is CircleCollider2D)
            {
                Vector2 pa = a.transform.position, pb = b.transform.position, d = pb - pa;
                float ra = Radius((CircleCollider2D)a), rb = Radius((CircleCollider2D)b);
                float dist = (float)Math.Sqrt(d.x * d.x + d.y * d.y);
                if (dist > ra + rb) return false;
                float k = dist == 0 ? 0 : ra / dist;
                point = new Vector2(pa.x + d.x * k, pa.y + d.y * k);
                return true;
            }
            if (a is BoxCollider2D && b is BoxCollider2D) return BoxBox(ToBox((BoxCollider2D)a), ToBox((BoxCollider2D)b), out point);
            if (a is BoxCollider2D) return CircleBox((CircleCollider2D)b, ToBox((BoxCollider2D)a), out point);
            if (b is BoxCollider2D) return CircleBox((CircleCollider2D)a, ToBox((BoxCollider2D)b), out point);
            return false;
        }

        // The circle's centre in the box's frame, clamped to the box, gives the nearest point.
        static bool CircleBox(CircleCollider2D c, Box box, out Vector2 point)
        {
            Vector2 local = Turn((Vector2)c.transform.position - box.center, -box.angle);
            Vector2 near = new Vector2(Math.Clamp(local.x, -box.half.x, box.half.x), Math.Clamp(local.y, -box.half.y, box.half.y));
            point = box.center + Turn(near, box.angle);
            float dx = local.x - near.x, dy = local.y - near.y, r = Radius(c);
            return dx * dx + dy * dy <= r * r;
        }

        // Separating axes: the two axes of each box.
        static bool BoxBox(Box a, Box b, out Vector2 point)
        {
            point = new Vector2((a.center.x + b.center.x) / 2, (a.center.y + b.center.y) / 2);
            foreach (float angle in new[] { a.angle, a.angle + Mathf.PI / 2, b.angle, b.angle + Mathf.PI / 2 })
            {
                Vector2 axis = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                if (Math.Abs(Dot(b.center - a.center, axis)) > Reach(a, axis) + Reach(b, axis)) return false;
            }
            return true;
        }

        static float Dot(Vector2 u, Vector2 v) { return u.x * v.x + u.y * v.y; }

        static float Reach(Box box, Vector2 axis)
        {
            return Math.Abs(Dot(Turn(new Vector2(box.half.x, 0), box.angle), axis)) + Math.Abs(Dot(Turn(new Vector2(0, box.half.y), box.angle), axis));
        }
    }
}
