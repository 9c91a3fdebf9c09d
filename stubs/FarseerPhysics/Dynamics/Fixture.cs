// Replaces Farseer Physics: the members this game calls, written from its callers.
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Asked when two fixtures start touching; false means they do not collide while they touch.
    /// </summary>
    public delegate bool BeforeCollisionEventHandler(Fixture fixtureA, Fixture fixtureB);

    /// <summary>
    /// Told after a touching contact has been solved.
    /// </summary>
    public delegate void AfterCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    /// <summary>
    /// A shape fixed to a body, with its material.
    /// </summary>
    public class Fixture
    {
        public Body Body { get; private set; }
        public Shape Shape { get; private set; }
        internal float Density { get; private set; }
        public float Restitution { get; set; }
        public float Friction { get; set; }

        public BeforeCollisionEventHandler BeforeCollision;
        public AfterCollisionEventHandler AfterCollision;

        internal Fixture(Body body, Shape shape, float density)
        {
            Body = body;
            Shape = shape;
            Density = density;
            body.FixtureList.Add(this);
        }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// Two fixtures that touch. A contact lives from the step the shapes meet until they part.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// False when a BeforeCollision handler refused the collision.
        /// </summary>
        internal bool Enabled;
    }
}

namespace FarseerPhysics.Controllers
{
    /// <summary>
    /// Only named by the game; it applies no force.
    /// </summary>
    public class GravityController
    {
    }
}
