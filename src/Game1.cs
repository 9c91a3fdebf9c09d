/*
 * Runs the XNA game loop on top of FlatRedBall. Initialize switches to full screen at the desktop
 * resolution, starts FRB, letterboxes the fixed camera size into the display and opens ScrLoad.
 * Each Update advances the audio engine, FRB and the ScreenManager in that order. The public event
 * methods move between screens and hold the one menu music cue. LoadScreenFinished starts it,
 * GoToMenu starts it only when none is held, and StartGameFromMenu stops and releases it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ELSAVEL.Others;
using ELSAVEL.Screens;

using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using Microsoft.Xna.Framework.Audio;

namespace ELSAVEL
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Fields
        GraphicsDeviceManager graphicsDeviceMan;
        Cue musicMenu;
        #endregion

        #region Constructor
        public Game1()
            : base()
        {
            graphicsDeviceMan = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }
        #endregion

        #region Init Functions
        protected override void Initialize()
        {
            //Set Resolution
            GraphicsOptions graphicsOptions = new GraphicsOptions();
            graphicsOptions.SuspendDeviceReset();
            // Full screen uses the display's current mode, not Info.ResolutionWidth/Height, so the
            // game always runs at native resolution.
            graphicsOptions.SetFullScreen(GraphicsDevice.Adapter.CurrentDisplayMode.Width, GraphicsDevice.Adapter.CurrentDisplayMode.Height);
            graphicsOptions.ResumeDeviceReset();

            //Set FRB options
            FlatRedBallServices.InitializeFlatRedBall(this, graphicsDeviceMan, graphicsOptions);
            graphicsOptions.BackgroundColor = Info.backgroundColor;

            //Calculate Rectangle for full screen display
            Rectangle destRect = GetProperDestinationRectangle();

            //Hide mouse
            this.IsMouseVisible = false;

            //Set FRB Camera Pixel Coordinates and resolution
            SpriteManager.Camera.UsePixelCoordinates(false, Info.CameraWidth, Info.CameraHeight);
            SpriteManager.Camera.DestinationRectangle = destRect;

            //Start Screen
            ScreenManager.Start(typeof(ScrLoad).FullName);

            //Go!
            base.Initialize();
        }

        //Not used, content is loaded via the load screen
        protected override void LoadContent() { }

        protected override void UnloadContent()
        { }
        #endregion

        #region Update & Draw Functions
        protected override void Update(GameTime gameTime)
        {
            //Update music engine
            if (ContentCentre.AudioEngine != null)
                ContentCentre.AudioEngine.Update();

            //Update FRB
            FlatRedBallServices.Update(gameTime);

            //Handle screens
            ScreenManager.Activity();

            //Go!
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            //Draw FRB
            FlatRedBallServices.Draw();

            //Go!
            base.Draw(gameTime);
        }
        #endregion

        #region Methods with game events
        public void LoadScreenFinished()
        {
            musicMenu = ContentCentre.SoundBank.GetCue("outgame music");
            musicMenu.Play();

            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrSplash1).FullName);
        }
        public void GoToMenu()
        {
            // After LoadScreenFinished a cue is already held, so no second copy starts. After
            // StartGameFromMenu the field is null, so returning from a game restarts the music.
            if (musicMenu == null)
            {
                musicMenu = ContentCentre.SoundBank.GetCue("outgame music");
                musicMenu.Play();
            }

            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrMenu).FullName);
        }
        public void StartGameFromMenu()
        {
            if (musicMenu != null)
                musicMenu.Stop(AudioStopOptions.AsAuthored);

            // Clearing the field is what lets GoToMenu detect that the music must be started
            // again.
            musicMenu = null;

            ScreenManager.CurrentScreen.MoveToScreen(typeof(ScrGame).FullName);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Fits the camera's aspect ratio inside the display and centres it, with bars on the short
        /// side. On a 1280x1024 display (ratio 1.25, which is below 1280/720 ≈ 1.778), newH = 720
        /// and y = (1024-720)/2 = 152, giving (0,152,1280,720). On 2560x1080, newW = 1920 and x =
        /// 320.
        /// </summary>
        public Rectangle GetProperDestinationRectangle()
        {
            // This starting value is always replaced by one of the three branches below.
            Rectangle destRect = new Rectangle(0, 0, Info.CameraWidth, Info.CameraHeight);
            int w = GraphicsDevice.Adapter.CurrentDisplayMode.Width;
            int h = GraphicsDevice.Adapter.CurrentDisplayMode.Height;
            float screenRatio = (float)Info.CameraWidth / Info.CameraHeight;
            float currentScreenRatio = (float)w / h;
            if (currentScreenRatio < screenRatio)
            {
                float newH = w / screenRatio;
                destRect = new Rectangle(0, (int)(h - newH) / 2, w, (int)newH);
            }
            else if (currentScreenRatio > screenRatio)
            {
                float newW = h * screenRatio;
                destRect = new Rectangle((int)(w - newW) / 2, 0, (int)newW, h);
            }
            else
                destRect = new Rectangle(0, 0, w, h);
            return destRect;
        }
        #endregion
    }
}
