/*
 * Second splash screen: it shows one full-screen image for five seconds, counted down from frame
 * times, and then hands control to Game1.GoToMenu.
 */
using ELSAVEL.Others;
using FlatRedBall;

namespace ELSAVEL.Screens
{
    public class ScrSplash2 : Screen
    {
        #region Fields

        private const float duration = 5.0f;

        double timeUntilDone;
        FlatRedBall.Sprite sprite;

        #endregion
        #region Constructors

        public ScrSplash2()
            : base("Splash2Content")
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
                sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texScreenSplash2);
                sprite.PixelSize = 0.5f;
            }
            else
            {
                // sleep for some seconds
                if (timeUntilDone >= 0.0f)
                {
                    timeUntilDone -= FlatRedBall.TimeManager.SecondDifference;
                    // GoToMenu is called on the frame the countdown drops below zero. The outer
                    // check then keeps every later frame from calling it again.
                    if (timeUntilDone < 0.0f)
                        ((Game1)FlatRedBallServices.Game).GoToMenu();
                }
            }
        }

        #endregion
    }
}
