// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System.Collections.Generic;
using FlatRedBall.Math.Geometry;

namespace FlatRedBall.Graphics
{
    public enum ScrollingType
    {
        Scroll,
        NoScroll
    }

    /// <summary>
    /// How a sprite or text is coloured: Texture, the texture's colour times Red/Green/Blue/Alpha;
    /// ColorTextureAlpha, the colour from Red/Green/Blue and the alpha from the texture.
    /// </summary>
    public enum ColorOperation
    {
        Texture,
        ColorTextureAlpha
    }

    /// <summary>
    /// A group of sprites and shapes seen through one camera.
    /// </summary>
    public class Layer
    {
        public List<Sprite> Sprites { get; private set; }
        public List<Circle> Circles { get; private set; }
        public List<Polygon> Polygons { get; private set; }

        /// <summary>
        /// This stand-in draws every sprite through SpriteManager.Camera, so the camera is not kept.
        /// </summary>
        public Layer(Camera camera)
        {
            Sprites = new List<Sprite>();
            Circles = new List<Circle>();
            Polygons = new List<Polygon>();
        }

        public void Add(PositionedObject positionedObject, ScrollingType scrollingType)
        {
            if (positionedObject is Sprite)
                Sprites.Add((Sprite)positionedObject);
        }

        public void Remove(PositionedObject positionedObject)
        {
            if (positionedObject is Sprite)
                Sprites.Remove((Sprite)positionedObject);
        }
    }
}
