// Replaces Farseer Physics: the members this game calls, written from its callers.
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateBody(World world)
        {
            return world.CreateBody();
        }

        /// <summary>
        /// A static body holding one edge between two local points.
        /// </summary>
        public static Body CreateEdge(World world, Vector2 start, Vector2 end)
        {
            Body body = world.CreateBody();
            new Fixture(body, new EdgeShape(start, end), 0);
            return body;
        }
    }

    public static class FixtureFactory
    {
        public static Fixture AttachCircle(float radius, float density, Body body)
        {
            return new Fixture(body, new CircleShape(radius), density);
        }
    }
}
