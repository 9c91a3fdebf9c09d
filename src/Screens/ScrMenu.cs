/*
 * Title screen that switches between a menu picture and a credits picture. On the first Activity
 * it centres the camera, adds the full-screen sprite, and creates a high-score label and a hidden
 * version label. Each later frame reads key releases from the keyboard and the first gamepad. In
 * the menu, Left, Enter, LeftShoulder or Start begins the game through Game1, Right or
 * RightShoulder opens the credits, and Escape or Back exits. In the credits, any of these keys or
 * buttons returns to the menu.
 */
using ELSAVEL.Others;
using Microsoft.Xna.Framework.Input;
using FlatRedBall;
using FlatRedBall.Input;

namespace ELSAVEL.Screens
{
    public class ScrMenu : Screen
    {
        #region States
        
        private enum MenuStates {
            Menu,
            Credits
        };

        #endregion

        /// <summary>
        /// Starts at Menu and toggles with input.
        /// </summary>
        private MenuStates state;
        private FlatRedBall.Sprite sprite;
        private FlatRedBall.Graphics.Text highscoreLabel;
        private FlatRedBall.Graphics.Text versionLabel;

        /// <summary>
        /// "MenuContent" names the content manager that this screen's assets belong to.
        /// </summary>
        public ScrMenu()
            : base("MenuContent")
        {
            this.state = MenuStates.Menu;
        }

        public override void Destroy()
        {
            // The null checks cover Destroy running before the first Activity has created these
            // objects.
            if (sprite != null)
                FlatRedBall.SpriteManager.RemoveSprite(sprite);
            if (highscoreLabel != null)
                FlatRedBall.Graphics.TextManager.RemoveText(highscoreLabel);
            if (versionLabel != null)
                FlatRedBall.Graphics.TextManager.RemoveText(versionLabel);
            base.Destroy();
        }

        public override void Activity(bool firstTimeCalled)
        {
            // Base Activity runs first, so its layer setup happens on the first frame.
            base.Activity(firstTimeCalled);
            if (firstTimeCalled)
            {
                // make the camera centered
                FlatRedBall.SpriteManager.Camera.X = 0;
                FlatRedBall.SpriteManager.Camera.Y = 0;

                // setup the visuals
                sprite = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texScreenMenu);
                sprite.PixelSize = 0.5f;

                // setup labels
                if (Info.HighScore > 0)
                    highscoreLabel = FlatRedBall.Graphics.TextManager.AddText(string.Format("{0}m", Info.HighScore), ContentCentre.font64);
                else
                    highscoreLabel = FlatRedBall.Graphics.TextManager.AddText("none", ContentCentre.font64);
                highscoreLabel.Position = new Microsoft.Xna.Framework.Vector3(120, -210, 1);
                highscoreLabel.HorizontalAlignment = FlatRedBall.Graphics.HorizontalAlignment.Center;

                versionLabel = FlatRedBall.Graphics.TextManager.AddText(Info.VersionText);
                versionLabel.Position = new Microsoft.Xna.Framework.Vector3(550, -340, 1);
                // Hidden until the credits view is shown.
                versionLabel.Visible = false;
            }
            else
            {
                if (state == MenuStates.Menu)
                {
                    // KeyReleased and ButtonReleased trigger once per press. The start check comes
                    // first, so it wins when several inputs are released in the same frame.
                    if (InputManager.Keyboard.KeyReleased(Keys.Left) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.LeftShoulder) ||
                        InputManager.Keyboard.KeyReleased(Keys.Enter) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.Start))
                        ((Game1)FlatRedBallServices.Game).StartGameFromMenu();
                    else if (InputManager.Keyboard.KeyReleased(Keys.Right) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.RightShoulder))
                    {
                        // PixelSize is set again after the texture swap so the sprite takes its
                        // size from the new image.
                        sprite.Texture = ContentCentre.texScreenCredits;
                        sprite.PixelSize = 0.5f;
                        highscoreLabel.Visible = false;
                        versionLabel.Visible = true;
                        state = MenuStates.Credits;
                    }
                    else if (InputManager.Keyboard.KeyReleased(Keys.Escape) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.Back))
                        FlatRedBallServices.Game.Exit();
                }
                else if (state == MenuStates.Credits)
                {
                    // Any of the menu keys or buttons leaves the credits.
                    if (InputManager.Keyboard.KeyReleased(Keys.Escape) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.Back) ||
                        InputManager.Keyboard.KeyReleased(Keys.Enter) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.Start) ||
                        InputManager.Keyboard.KeyReleased(Keys.Left) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.LeftShoulder) ||
                        InputManager.Keyboard.KeyReleased(Keys.Right) || InputManager.Xbox360GamePads[0].ButtonReleased(FlatRedBall.Input.Xbox360GamePad.Button.RightShoulder))
                    {
                        sprite.Texture = ContentCentre.texScreenMenu;
                        sprite.PixelSize = 0.5f;
                        highscoreLabel.Visible = true;
                        versionLabel.Visible = false;
                        state = MenuStates.Menu;
                    }
                }
            }
        }
    }
}
