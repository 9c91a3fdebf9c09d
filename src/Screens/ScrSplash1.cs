/*
 * First splash screen: it shows one full-screen image for three seconds, counted down from frame
 * times, and then asks the screen manager to move to ScrSplash2 by its full type name.
 */
using ELSAVEL.Others;
using FlatRedBall;

namespace ELSAVEL.Screens
{
    public class ScrSplash1 : Screen
    {
        #region Fields

        private const float duration = 3.0f;

        double timeUntilDone;
        FlatRedBall.Sprite sprite;

        #endregion
        #region Constructors

        public ScrSplash1()
            : base("Splash1Content")
        {
            timeUntilDone = duration;
        }

        #endregion
        #region Public methods

        public override void Destroy()
        {
            if (sprite != null)
                FlatRedBall.SpriteManager.RemoveSprite(sprite);
            base.Destroy();
        }

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);

            if (firstTimeCalled)
            {
                sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texScreenSplash1);
                sprite.PixelSize = 0.5f;
            }
            else
            {
                // sleep for some seconds
                if (timeUntilDone >= 0.0f)
                {
                    timeUntilDone -= FlatRedBall.TimeManager.SecondDifference;
                    // Moving to the next screen is requested on the frame the countdown drops
                    // below zero. The outer check then stops every later frame from requesting it
                    // again.
                    if (timeUntilDone < 0.0f) ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrSplash2).FullName);
                }
            }
        }

        #endregion
    }
}
