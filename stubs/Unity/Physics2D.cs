// Stand-in for Unity's 2D physics (UnityEngine): bodies whose circle colliders come to touch each get
// OnCollisionEnter2D once per contact, with the other's collider. Bodies do not push each other apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Simulate()
        {
            // Only enabled circle colliders whose object has a Rigidbody2D take part, so a contact
            // needs a body on both sides. Unity also reports a body touching a collider that has
            // none.
            var bodies = Object.FindObjectsOfType<CircleCollider2D>()
                .Where(c => c.enabled && c.GetComponent<Rigidbody2D>() != null).ToList();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    var a = bodies[i];
                    var b = bodies[j];
                    var reach = a.radius * a.transform.lossyScale.x + b.radius * b.transform.lossyScale.x;
                    if (Vector2.Distance(a.transform.position, b.transform.position) > reach)
                    {
                        contacts.Remove((a, b));
                    }
                    else if (contacts.Add((a, b)))
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
        }
    }
}
