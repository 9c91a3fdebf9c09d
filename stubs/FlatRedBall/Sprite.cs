// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace FlatRedBall
{
    /// <summary>
    /// A textured rectangle. ScaleX and ScaleY are half its width and height in world units.
    /// </summary>
    public class Sprite : PositionedObject
    {
        #region Fields

        Texture2D texture;
        float pixelSize;

        #endregion
        #region Properties

        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;

        public float Red { get; set; } = 1;
        public float Green { get; set; } = 1;
        public float Blue { get; set; } = 1;
        public float Alpha { get; set; } = 1;
        public ColorOperation ColorOperation { get; set; }

        public bool Visible { get; set; } = true;
        public bool FlipHorizontal { get; set; }

        public TextureAddressMode TextureAddressMode { get; set; } = TextureAddressMode.Clamp;
        public float LeftTextureCoordinate { get; set; } = 0;
        public float RightTextureCoordinate { get; set; } = 1;
        public float TopTextureCoordinate { get; set; } = 0;
        public float BottomTextureCoordinate { get; set; } = 1;

        /// <summary>
        /// Setting a texture while PixelSize is positive sizes the sprite from it again.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                ApplyPixelSize();
            }
        }

        /// <summary>
        /// World units per texture pixel: the scales become the texture's size times it.
        /// </summary>
        public float PixelSize
        {
            get { return pixelSize; }
            set
            {
                pixelSize = value;
                ApplyPixelSize();
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Leaves the managers, but stays in the lists of the layers that hold it.
        /// </summary>
        public void RemoveFromManagersOneWay()
        {
            SpriteManager.Sprites.Remove(this);
        }

        void ApplyPixelSize()
        {
            if (texture != null && pixelSize > 0)
            {
                ScaleX = texture.Width * pixelSize;
                ScaleY = texture.Height * pixelSize;
            }
        }

        #endregion
    }
}
