/*
 * Makes the camera follow a target object. The camera is attached to this controller, so moving
 * the controller moves the camera. Update places the controller at the target's X and 250 units
 * above its Y. XPrev and YPrev hold the position from before the latest Update, so other code can
 * work out how far the view moved in one frame.
 */
using FlatRedBall;
using Microsoft.Xna.Framework;
using FlatRedBall.Input;
using Microsoft.Xna.Framework.Input;
using ELSAVEL.Screens;
using ELSAVEL.Entities;

namespace ELSAVEL.Controllers
{
    public class CameraController : PositionedObject
    {
        ScrGame scrGame;
        readonly float yOffset = 250;

        PositionedObject target;

        public Camera Camera { get; private set; }

        /// <summary>
        /// Y is the view centre and OrthogonalHeight is the full visible height, so half of it is
        /// added or subtracted; Y 100 with height 600 gives a top of 400 and a bottom of -200.
        /// </summary>
        public float GetViewTop { get { return Camera.Y + Camera.OrthogonalHeight * 0.5f; } }
        public float GetViewBottom { get { return Camera.Y - Camera.OrthogonalHeight * 0.5f; } }

        public float XPrev { get; private set; }
        public float YPrev { get; private set; }

        public CameraController(ScrGame scrGame, Camera camera, PositionedObject target)
        {
            this.scrGame = scrGame;
            Camera = camera;
            this.target = target;
            Camera.X = Camera.Y = 0;

            // The camera's current depth is kept as its offset from the controller, so attaching
            // it does not change its Z.
            Camera.RelativeZ = Camera.Z;
            Camera.AttachTo(this, false);

            SpriteManager.AddPositionedObject(this);

            XPrev = X;
            YPrev = Y;
        }

        public void Destroy()
        {
            SpriteManager.RemovePositionedObject(this);
            Camera.Detach();
        }

        public void Update()
        {
            // The old position is stored before moving, so XPrev and YPrev lag one Update behind X
            // and Y.
            XPrev = X;
            YPrev = Y;

            float xDesired = target.X;

            X = xDesired;
            Y = target.Y + yOffset;
        }
    }
}
