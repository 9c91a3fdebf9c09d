// Replaces Farseer Physics: the members this game calls, written from its callers.
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Moves the dynamic bodies (gravity, joint springs, damping) and lets their circles collide
    /// with the circles and edges of static bodies.
    /// </summary>
    public class World
    {
        #region Fields

        /// <summary>
        /// Overlap left after separating two shapes, so that a resting contact stays touching.
        /// </summary>
        const float LinearSlop = 0.005f;

        readonly List<Body> bodies = new List<Body>();
        readonly List<Joint> joints = new List<Joint>();
        readonly Dictionary<(Fixture, Fixture), Contact> contacts = new Dictionary<(Fixture, Fixture), Contact>();

        #endregion

        readonly Vector2 gravity;

        public World(Vector2 gravity)
        {
            this.gravity = gravity;
        }

        #region Public methods

        public void AddJoint(Joint joint)
        {
            joints.Add(joint);
        }

        public void RemoveJoint(Joint joint)
        {
            joints.Remove(joint);
        }

        /// <summary>
        /// Removes the body with its joints and contacts; a body that is gone is left alone.
        /// </summary>
        public void RemoveBody(Body body)
        {
            if (!bodies.Remove(body))
                return;
            joints.RemoveAll(j => j.BodyA == body || j.BodyB == body);
            foreach (var key in contacts.Keys.Where(k => k.Item1.Body == body || k.Item2.Body == body).ToList())
                contacts.Remove(key);
        }

        public void ClearForces()
        {
            foreach (Body body in bodies)
                body.Force = Vector2.Zero;
        }

        public void Step(float dt)
        {
            // Farseer solves joints and contacts as velocity constraints over several iterations,
            // and a distance joint whose Frequency is zero is rigid there. This stub instead adds
            // each joint's spring force once per step, so a Frequency of zero gives zero stiffness
            // and damping, and the joint holds nothing.
            foreach (Joint joint in joints)
                joint.ApplyForces();

            foreach (Body body in bodies.Where(b => b.BodyType == BodyType.Dynamic))
            {
                Vector2 acceleration = body.IgnoreGravity ? Vector2.Zero : gravity;
                if (body.Mass > 0)
                    acceleration += body.Force / body.Mass;
                Vector2 velocity = body.LinearVelocity + acceleration * dt;
                velocity *= 1f / (1f + dt * body.LinearDamping);
                body.LinearVelocity = velocity;
                // Only Position and LinearVelocity are integrated. Unlike Farseer, Rotation is
                // never advanced and AngularDamping is never read, so bodies here never turn by
                // themselves.
                body.Position += velocity * dt;
            }

            Collide();
        }

        #endregion
        #region Helper methods

        internal Body CreateBody()
        {
            Body body = new Body();
            bodies.Add(body);
            return body;
        }

        /// <summary>
        /// Finds the touching pairs of a dynamic circle with a static shape, asks new contacts'
        /// BeforeCollision, separates the shapes, reflects the normal speed with the restitution
        /// and calls AfterCollision on both fixtures.
        /// </summary>
        void Collide()
        {
            HashSet<(Fixture, Fixture)> touching = new HashSet<(Fixture, Fixture)>();
            List<Body> statics = bodies.Where(b => b.BodyType == BodyType.Static).ToList();
            // Unlike Farseer, only the circle fixtures of dynamic bodies are tested, and only
            // against static bodies. Two dynamic bodies never collide, and Fixture.Friction is
            // never applied.
            foreach (Body body in bodies.Where(b => b.BodyType == BodyType.Dynamic).ToList())
            {
                foreach (Fixture fixture in body.FixtureList.Where(f => f.Shape is CircleShape))
                {
                    foreach (Body other in statics.Where(b => !JoinedWithoutCollision(body, b)))
                    {
                        foreach (Fixture otherFixture in other.FixtureList)
                        {
                            Vector2 normal;
                            float penetration;
                            if (!Touches(fixture, otherFixture, out normal, out penetration))
                                continue;

                            var key = (fixture, otherFixture);
                            touching.Add(key);
                            Contact contact;
                            if (!contacts.TryGetValue(key, out contact))
                            {
                                contact = new Contact();
                                contacts[key] = contact;
                                bool enabled = fixture.BeforeCollision == null || fixture.BeforeCollision(fixture, otherFixture);
                                enabled &= otherFixture.BeforeCollision == null || otherFixture.BeforeCollision(otherFixture, fixture);
                                contact.Enabled = enabled;
                            }
                            if (!contact.Enabled)
                                continue;

                            if (penetration > LinearSlop)
                                body.Position += normal * (penetration - LinearSlop);
                            float normalSpeed = Vector2.Dot(body.LinearVelocity, normal);
                            if (normalSpeed < 0)
                            {
                                float restitution = System.Math.Max(fixture.Restitution, otherFixture.Restitution);
                                body.LinearVelocity -= (1 + restitution) * normalSpeed * normal;
                            }

                            if (fixture.AfterCollision != null)
                                fixture.AfterCollision(fixture, otherFixture, contact);
                            if (otherFixture.AfterCollision != null)
                                otherFixture.AfterCollision(otherFixture, fixture, contact);
                        }
                    }
                }
            }
            foreach (var key in contacts.Keys.Where(k => !touching.Contains(k)).ToList())
                contacts.Remove(key);
        }

        bool JoinedWithoutCollision(Body a, Body b)
        {
            return joints.Any(j => !j.CollideConnected && ((j.BodyA == a && j.BodyB == b) || (j.BodyA == b && j.BodyB == a)));
        }

        /// <summary>
        /// Whether a circle touches another fixture's shape; the normal points from that shape to
        /// the circle.
        /// </summary>
        static bool Touches(Fixture circle, Fixture other, out Vector2 normal, out float penetration)
        {
            Vector2 center = circle.Body.Position;
            Vector2 closest;
            EdgeShape edge = other.Shape as EdgeShape;
            if (edge != null)
            {
                Matrix rotation = Matrix.CreateRotationZ(other.Body.Rotation);
                Vector2 start = other.Body.Position + Vector2.Transform(edge.Vertex1, rotation);
                Vector2 end = other.Body.Position + Vector2.Transform(edge.Vertex2, rotation);
                Vector2 along = end - start;
                float t = along.LengthSquared() > 0 ? MathHelper.Clamp(Vector2.Dot(center - start, along) / along.LengthSquared(), 0, 1) : 0;
                closest = start + along * t;
            }
            else
                closest = other.Body.Position;

            Vector2 delta = center - closest;
            float distance = delta.Length();
            float reach = circle.Shape.Radius + other.Shape.Radius;
            normal = distance > 1e-6f ? delta / distance : Vector2.UnitY;
            penetration = reach - distance;
            return distance < reach;
        }

        #endregion
    }
}
