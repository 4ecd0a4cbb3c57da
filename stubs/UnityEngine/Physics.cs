// Stands in for the Unity engine, which cannot be had here: plain 2D physics of axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A set of layers, one bit each.
    /// </summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    /// <summary>
    /// A body of mass 1 that gravity moves unless it is kinematic.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;

        public bool isKinematic;

        internal Vector2 velocity;

        internal List<BoxCollider2D> touching = new List<BoxCollider2D>();

        public void AddForce(Vector2 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// How deep the two boxes overlap on each axis; both positive when they overlap.
        /// </summary>
        internal Vector2 Overlap(BoxCollider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return new Vector2((size.x + other.size.x) / 2f - Math.Abs(a.x - b.x), (size.y + other.size.y) / 2f - Math.Abs(a.y - b.y));
        }

        internal float Distance(Vector2 point)
        {
            Vector3 centre = transform.position;
            float dx = Math.Max(Math.Abs(point.x - centre.x) - size.x / 2f, 0f);
            float dy = Math.Max(Math.Abs(point.y - centre.y) - size.y / 2f, 0f);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    /// <summary>
    /// What a body hit.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>
        /// A collider on the masked layers within radius of the point (touching counts), or null.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (BoxCollider2D box in Engine.Find<BoxCollider2D>())
            {
                if ((layerMask & 1 << box.gameObject.layer) != 0 && box.Distance(point) <= radius + 0.001f)
                {
                    return box;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves each body by gravity and velocity, pushes it out of solid boxes along the shallower
        /// axis, and reports new contacts and triggers.
        /// </summary>
        internal static void Simulate()
        {
            BoxCollider2D[] boxes = Engine.Find<BoxCollider2D>();
            foreach (Rigidbody2D body in Engine.Find<Rigidbody2D>())
            {
                List<BoxCollider2D> touching = new List<BoxCollider2D>();
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (!body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                    foreach (BoxCollider2D box in boxes)
                    {
                        Vector2 overlap = own.Overlap(box);
                        if (box.gameObject == body.gameObject || overlap.x <= 0f || overlap.y <= 0f)
                        {
                            continue;
                        }
                        touching.Add(box);
                        if (!box.isTrigger)
                        {
                            PushOut(body, box, overlap);
                        }
                        if (body.touching.Contains(box))
                        {
                            continue;
                        }
                        if (box.isTrigger)
                        {
                            Engine.Send(box.gameObject, "OnTriggerEnter2D", own);
                        }
                        else
                        {
                            Engine.Send(body.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = box.gameObject });
                        }
                    }
                }
                body.touching = touching;
            }
        }

        private static void PushOut(Rigidbody2D body, BoxCollider2D box, Vector2 overlap)
        {
            Vector3 position = body.transform.position;
            Vector3 other = box.transform.position;
            if (overlap.x < overlap.y)
            {
                position.x += position.x < other.x ? -overlap.x : overlap.x;
                body.velocity.x = 0f;
            }
            else
            {
                position.y += position.y < other.y ? -overlap.y : overlap.y;
                body.velocity.y = 0f;
            }
            body.transform.position = position;
        }
    }
}
