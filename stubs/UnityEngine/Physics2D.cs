// Stand-in for the Unity engine's 2D physics, which no registry serves: only what src/ calls.
// Bodies have mass 1 and feel no gravity and no collisions; colliders are boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        Vector2 force;
        Vector2? moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force) => this.force += force;
        public void MovePosition(Vector2 position) => moveTo = position;

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (Collider2D own in gameObject.components.OfType<Collider2D>())
            {
                foreach (Collider2D other in Engine.Active<Collider2D>())
                {
                    if (count < results.Length && other.gameObject != gameObject && contactFilter.Accepts(other) && own.Overlaps(other))
                    {
                        results[count++] = other;
                    }
                }
            }
            return count;
        }

        internal void Simulate(float deltaTime)
        {
            if (moveTo is Vector2 to)
            {
                position = to;
            }
            else
            {
                velocity = (velocity + force * deltaTime) / (1 + deltaTime * drag);
                position += velocity * deltaTime;
            }
            force = Vector2.zero;
            moveTo = null;
        }
    }

    /// <summary>
    /// A box of size around its object's position.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Vector2 ClosestPoint(Vector2 position)
        {
            Vector2 centre = transform.position;
            return new Vector2(Math.Clamp(position.x, centre.x - size.x / 2, centre.x + size.x / 2), Math.Clamp(position.y, centre.y - size.y / 2, centre.y + size.y / 2));
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 gap = other.transform.position - transform.position;
            // The box ignores rotation and scale, unlike Unity's BoxCollider2D, which turns and
            // scales with its transform.
            return Math.Abs(gap.x) < (size.x + other.size.x) / 2 && Math.Abs(gap.y) < (size.y + other.size.y) / 2;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public int layerMask;

        internal bool Accepts(Collider2D collider)
        {
            return (useTriggers || !collider.isTrigger) && (!useLayerMask || (layerMask & 1 << collider.gameObject.layer) != 0);
        }
    }

    /// <summary>
    /// The motor is kept; no joint is simulated.
    /// </summary>
    public class HingeJoint2D : Component
    {
        public JointMotor2D motor;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }
}
