// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    /// <summary>
    /// An orthogonal 2D camera: it shows OrthogonalWidth x OrthogonalHeight world units centred on
    /// its position (world y points up) and draws them into DestinationRectangle.
    /// </summary>
    public class Camera : PositionedObject
    {
        internal float OrthogonalWidth { get; private set; }
        public float OrthogonalHeight { get; private set; }
        public Rectangle DestinationRectangle { get; set; }

        /// <summary>
        /// Shows as many world units as the given width and height; with moveCornerToOrigin the
        /// bottom left corner of the view is moved to the origin.
        /// </summary>
        public void UsePixelCoordinates(bool moveCornerToOrigin, int desiredWidth, int desiredHeight)
        {
            OrthogonalWidth = desiredWidth;
            OrthogonalHeight = desiredHeight;
            if (moveCornerToOrigin)
            {
                X = desiredWidth / 2f;
                Y = desiredHeight / 2f;
            }
        }
    }
}
