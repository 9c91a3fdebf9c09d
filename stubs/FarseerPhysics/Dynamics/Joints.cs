// Replaces Farseer Physics: the members this game calls, written from its callers.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        internal Body BodyA { get; set; }
        internal Body BodyB { get; set; }

        /// <summary>
        /// Whether the two joined bodies collide with each other.
        /// </summary>
        public bool CollideConnected { get; set; }

        /// <summary>
        /// Adds the joint's forces to its bodies.
        /// </summary>
        internal abstract void ApplyForces();
    }

    /// <summary>
    /// Keeps two anchor points at a distance. With a Frequency it is a soft spring toward Length,
    /// whose stiffness and damping come from the frequency, the damping ratio and the mass of the
    /// dynamic bodies.
    /// </summary>
    public class DistanceJoint : Joint
    {
        readonly Vector2 localAnchorA;
        readonly Vector2 localAnchorB;

        public float Frequency { get; set; }
        public float DampingRatio { get; set; }
        public float Length { get; set; }

        public DistanceJoint(Body bodyA, Body bodyB, Vector2 localAnchorA, Vector2 localAnchorB)
        {
            BodyA = bodyA;
            BodyB = bodyB;
            this.localAnchorA = localAnchorA;
            this.localAnchorB = localAnchorB;
            Length = (WorldAnchor(bodyB, localAnchorB) - WorldAnchor(bodyA, localAnchorA)).Length();
        }

        internal override void ApplyForces()
        {
            Vector2 delta = WorldAnchor(BodyB, localAnchorB) - WorldAnchor(BodyA, localAnchorA);
            float length = delta.Length();
            if (length < 1e-6f)
                return;
            Vector2 direction = delta / length;

            // The mass the spring works on: the dynamic bodies' masses in series.
            float inverseMass = InverseMass(BodyA) + InverseMass(BodyB);
            if (inverseMass == 0)
                return;
            float mass = 1 / inverseMass;
            float omega = MathHelper.TwoPi * Frequency;
            float stiffness = mass * omega * omega;
            float damping = 2 * mass * DampingRatio * omega;

            float speed = Vector2.Dot(BodyB.LinearVelocity - BodyA.LinearVelocity, direction);
            Vector2 force = (stiffness * (length - Length) + damping * speed) * direction;
            BodyA.Force += force;
            BodyB.Force -= force;
        }

        static Vector2 WorldAnchor(Body body, Vector2 localAnchor)
        {
            return body.Position + Vector2.Transform(localAnchor, Matrix.CreateRotationZ(body.Rotation));
        }

        static float InverseMass(Body body)
        {
            return body.BodyType == BodyType.Dynamic && body.Mass > 0 ? 1 / body.Mass : 0;
        }
    }
}
