// Replaces Farseer Physics: the members this game calls, written from its callers.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision.Shapes
{
    public abstract class Shape
    {
        public float Radius { get; protected set; }
        internal abstract float Area { get; }
    }

    /// <summary>
    /// A circle around the body's position.
    /// </summary>
    public class CircleShape : Shape
    {
        public CircleShape(float radius)
        {
            Radius = radius;
        }

        internal override float Area { get { return MathHelper.Pi * Radius * Radius; } }
    }

    /// <summary>
    /// A line segment between two points local to the body.
    /// </summary>
    public class EdgeShape : Shape
    {
        public Vector2 Vertex1 { get; private set; }
        public Vector2 Vertex2 { get; private set; }

        public EdgeShape(Vector2 start, Vector2 end)
        {
            Vertex1 = start;
            Vertex2 = end;
        }

        internal override float Area { get { return 0; } }
    }
}
