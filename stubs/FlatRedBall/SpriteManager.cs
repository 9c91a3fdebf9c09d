// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System.Collections.Generic;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall
{
    /// <summary>
    /// Holds the drawn sprites, the positioned objects whose attachments are kept up to date, the
    /// camera and the top layer.
    /// </summary>
    public static class SpriteManager
    {
        internal static List<Sprite> Sprites = new List<Sprite>();
        internal static List<PositionedObject> PositionedObjects = new List<PositionedObject>();

        public static Camera Camera { get; private set; }
        public static Layer TopLayer { get; private set; }

        internal static void Initialize()
        {
            Sprites.Clear();
            PositionedObjects.Clear();
            Camera = new Camera();
            TopLayer = new Layer(Camera);
        }

        public static Sprite AddSprite(Texture2D texture)
        {
            Sprite sprite = new Sprite();
            sprite.Texture = texture;
            Sprites.Add(sprite);
            return sprite;
        }

        /// <summary>
        /// Removes the sprite from the managers and from the top layer.
        /// </summary>
        public static void RemoveSprite(Sprite sprite)
        {
            Sprites.Remove(sprite);
            TopLayer.Remove(sprite);
        }

        public static void AddPositionedObject(PositionedObject positionedObject)
        {
            PositionedObjects.Add(positionedObject);
        }

        public static void RemovePositionedObject(PositionedObject positionedObject)
        {
            PositionedObjects.Remove(positionedObject);
        }
    }
}
