/*
 * Checks the state the game is in at startup: a 1280 by 720 view drawn at a vertical offset of
 * 152, the mouse hidden, and ScrLoad as the first screen showing centred "Loading..." text.
 */
using ELSAVEL.Screens;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using Xunit;

namespace ELSAVEL.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsOnTheLoadingScreenLetterboxedOnTheDisplay()
        {
            GameHost host = GameHost.Current;

            Rectangle expected = new Rectangle(0, 152, 1280, 720);
            // Both the computed rectangle and the camera's are read inside a frame and must match.
            Assert.Equal(expected, host.Run(() => host.Game1.GetProperDestinationRectangle()));
            Assert.Equal(expected, host.Run(() => SpriteManager.Camera.DestinationRectangle));
            Assert.False(host.Game1.IsMouseVisible);

            // The first frame shows the loading text in the middle of the view.
            ScrLoad screen = Assert.IsType<ScrLoad>(host.Screens[0].Screen);
            // Reads the screen's "text" field by name.
            Text text = GameHost.Field<Text>(screen, "text");
            Assert.Equal("Loading...", text.DisplayText);
            Assert.Equal(HorizontalAlignment.Center, text.HorizontalAlignment);
            Assert.Equal(VerticalAlignment.Center, text.VerticalAlignment);
        }
    }
}
