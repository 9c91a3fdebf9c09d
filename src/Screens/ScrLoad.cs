/*
 * Shows a centred "Loading..." text on the first Activity call and loads all content on a later
 * call. This keeps loading out of the call that creates the text. The loadingDone flag makes the
 * load and the finished notice to the game happen once.
 */
using ELSAVEL.Others;
using FlatRedBall.Graphics;
using FlatRedBall;

namespace ELSAVEL.Screens
{
    public class ScrLoad : Screen
    {
        bool loadingDone;
        Text text;

        public ScrLoad()
            : base("LoadScreenContent")
        {
            loadingDone = false;
        }

        public override void Destroy()
        {
            // The text only exists after the first Activity call, so it may still be null here.
            if (text != null)
                TextManager.RemoveText(text);
            base.Destroy();
        }

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);

            if(firstTimeCalled)
            {
                text = TextManager.AddText("Loading...");
                text.SetColor(1f, 1f, 1f);
                text.HorizontalAlignment = HorizontalAlignment.Center;
                text.VerticalAlignment = VerticalAlignment.Center;
            }
            else
            {
                // Later calls do nothing once loading has finished and the game has been notified.
                if (!loadingDone)
                {
                    ContentCentre.LoadContent();
                    (FlatRedBallServices.Game as Game1).LoadScreenFinished();
                    loadingDone = true;

                }
            }
        }
    }
}
