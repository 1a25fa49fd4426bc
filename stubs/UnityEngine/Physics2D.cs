// Stands in for Unity's 2D physics, plainly: bodies move by their velocity and spin, circle
// colliders of different bodies that overlap get OnCollisionEnter2D, then OnCollisionStay2D.
// No gravity, no bouncing. A collider's radius is the stand-in's own setting.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static void Simulate()
        {
            var colliders = new List<Collider2D>();
            foreach (Component c in PlayerLoop.Live())
            {
                if (c is Rigidbody2D rb)
                {
                    rb.transform.position += rb.velocity * Time.fixedDeltaTime;
                    rb.transform.Rotate(Vector3.forward, rb.angularVelocity * Time.fixedDeltaTime);
                }
                else if (c is Collider2D collider)
                {
                    colliders.Add(collider);
                }
            }
            // A collider belongs to the nearest body at or above it.
            List<Rigidbody2D> bodies = colliders.ConvertAll(c => c.GetComponentInParent<Rigidbody2D>());
            List<Vector3> centres = colliders.ConvertAll(c => c.transform.position);
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = centres[i] - centres[j];
                    float reach = a.radius + b.radius;
                    if (ReferenceEquals(bodies[i], bodies[j]) || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || d.x * d.x + d.y * d.y >= reach * reach)
                    {
                        continue;
                    }
                    string message = contacts.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    touching.Add((a, b));
                    Hit(a, b, bodies[i], message);
                    Hit(b, a, bodies[j], message);
                }
            }
            contacts = touching;
        }

        // Sent to the collider's GameObject and to its body's.
        static void Hit(Collider2D own, Collider2D other, Rigidbody2D body, string message)
        {
            var collision = new Collision2D { collider = other, otherCollider = own };
            PlayerLoop.SendAll(own.gameObject, message, collision);
            if (body != null && body.gameObject != own.gameObject)
            {
                PlayerLoop.SendAll(body.gameObject, message, collision);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
        internal float angularVelocity;

        // A torque over one physics step, on a body of unit inertia, in degrees per second.
        public void AddTorque(float torque)
        {
            angularVelocity += torque * Time.fixedDeltaTime * 180f / System.MathF.PI;
        }
    }

    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
    }
}
