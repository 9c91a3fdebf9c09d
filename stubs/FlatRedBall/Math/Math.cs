// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System.Collections.Generic;

namespace FlatRedBall.Math
{
    public class PositionedObjectList<T> : List<T> where T : PositionedObject
    {
    }
}

namespace FlatRedBall.Math.Geometry
{
    /// <summary>
    /// This stand-in draws no shapes, so a shape has no manager to leave.
    /// </summary>
    public class Circle : PositionedObject
    {
        public void RemoveFromManagers()
        {
        }
    }

    /// <summary>
    /// This stand-in draws no shapes, so a shape has no manager to leave.
    /// </summary>
    public class Polygon : PositionedObject
    {
        public void RemoveFromManagers()
        {
        }
    }

    public static class ShapeManager
    {
        /// <summary>
        /// Unregisters the layer's shapes.
        /// </summary>
        public static void RemoveLayer(Graphics.Layer layer)
        {
            layer.Circles.Clear();
            layer.Polygons.Clear();
        }
    }
}

namespace FlatRedBall.Graphics.Animation
{
    public class AnimationChain
    {
    }

    public class AnimationChainList : List<AnimationChain>
    {
    }
}
