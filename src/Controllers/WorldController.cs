/*
 * Builds and maintains the play field that scrolls upward with the camera. FillEmptyWorld places a
 * wall at each X edge, fills the visible area with staggered rows of jittered planets, and creates
 * a large tiled background attached to the camera. Each Update then adds at most one more row once
 * the camera's view top passes the last row, and shifts the background's texture coordinates for a
 * slow parallax. FillEmptyWorld must run before Update, because Update reads the background sprite
 * that it creates. Destroy removes only the background; walls and planets are created through
 * their own constructors.
 */
using System;
using FlatRedBall;
using ELSAVEL.Screens;
using Microsoft.Xna.Framework;
using ELSAVEL.Entities;
using ELSAVEL.Others;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace ELSAVEL.Controllers
{
    public class WorldController
    {
        #region Constants & Fields

        const float PlanetRadius = 60f;
        const float PlanetRadiusRandomSpace = 1f;
        /// <summary>
        /// Both limits are squared, so CreatePlanet can compare them with LengthSquared and skip a
        /// square root: 15000 is about 122 units and 200000 about 447.
        /// </summary>
        const float PlanetMinDistanceSquared = 15000f;
        const float PlanetMaxDistanceSquared = 200000f;
        const int RequiredPlanetsCloseBy = 1;
        const float PlanetXDistance = 375f;
        const float PlanetYDistance = 375f;
        /// <summary>
        /// Fraction of a spacing used as random jitter. With a spacing of 375, a planet's offset
        /// stays within ±37.5 units and the step between rows lies between 337.5 and 412.5.
        /// </summary>
        const float PlanetPositionRandomSpace = 0.2f;

        const float WorldHalfWidth = Info.WorldWidth / 2f;

        ScrGame scrGame;
        PositionedObject player;

        Sprite background;

        /// <summary>
        /// Y of the most recently created row. A new row is added whenever this is still below the
        /// camera's view top.
        /// </summary>
        float lastPlanetY;
        /// <summary>
        /// Flips with every row, so neighbouring rows are offset by half a column and the planets
        /// form a staggered grid.
        /// </summary>
        bool xShiftLastTime;

        float nextBGLightY;

        #endregion
        #region Constructors

        public WorldController(ScrGame scrGame, PositionedObject player)
        {
            this.scrGame = scrGame;
            this.player = player;
            // Starting at the player's height puts the first row one jittered step above the
            // player.
            lastPlanetY = player.Y;
            xShiftLastTime = false;

            nextBGLightY = player.Y;
        }

        #endregion

        #region Public methods

        public void FillEmptyWorld()
        {
            // The walls stand at the two edges of the world, at -2500 and +2500 on the X axis.
            new Wall(scrGame, -WorldHalfWidth);
            new Wall(scrGame, +WorldHalfWidth);
            
            // Fills the whole visible height at once. Update later adds no more than one row per
            // frame.
            while (lastPlanetY < scrGame.CameraController.GetViewTop)
            {
                lastPlanetY += PlanetYDistance + ((float)(FlatRedBallServices.Random.NextDouble() - 0.5) * PlanetYDistance * PlanetPositionRandomSpace);
                CreatePlanetRow(lastPlanetY);
            }

            background = FlatRedBall.SpriteManager.AddSprite(ContentCentre.texBackground);
            background.PixelSize = 0.5f;
            // Enlarged twenty times after PixelSize sizes the sprite from its texture, so the
            // tiled sprite covers far more than the view.
            background.ScaleX *= 20;
            background.ScaleY *= 20;
            background.RelativeZ = -10;
            // Wrap lets Update push the texture coordinates past 0..1 without the image running
            // out.
            background.TextureAddressMode = TextureAddressMode.Wrap;
            // Attached to the camera, so the sprite always fills the view. Scrolling comes only
            // from shifting its texture coordinates.
            background.AttachTo(scrGame.CameraController);
        }

        public void Destroy()
        {
            FlatRedBall.SpriteManager.RemoveSprite(background);
        }

        public void Update()
        {
            if (lastPlanetY < scrGame.CameraController.GetViewTop)
            {
                lastPlanetY += PlanetYDistance + ((float)(FlatRedBallServices.Random.NextDouble() - 0.5) * PlanetYDistance * PlanetPositionRandomSpace);
                CreatePlanetRow(lastPlanetY);
            }

            // The camera's movement this frame, converted to texture units and scaled by 0.1, so
            // the backdrop drifts at a tenth of the camera's speed. Y is subtracted below because
            // texture V grows downward.
            float bgShiftX = (scrGame.CameraController.X - scrGame.CameraController.XPrev) / (background.ScaleX * 2) * 0.1f;
            float bgShiftY = (scrGame.CameraController.Y - scrGame.CameraController.YPrev) / (background.ScaleY * 2) * 0.1f;
            background.LeftTextureCoordinate += bgShiftX;
            background.RightTextureCoordinate += bgShiftX;
            background.TopTextureCoordinate -= bgShiftY;
            background.BottomTextureCoordinate -= bgShiftY;
        }

        #endregion

        private void CreatePlanetRow(float baseY)
        {
            // Works out to ceil(5061 / 375) = 14 planets per row. The first one sits at -2530.5,
            // or at -2343 on alternate rows after the half-spacing shift.
            int planetsInRow = (int)Math.Ceiling(5061.0 / PlanetXDistance);
            float leftXvalue = -5061f / 2;
            if (!xShiftLastTime) leftXvalue += PlanetXDistance / 2;
            xShiftLastTime = !xShiftLastTime;

            for (int i = 0; i < planetsInRow; i++)
            {
                // Each planet gets its own X and Y jitter and a radius of 60 ± 30, so between 30
                // and 90.
                new Planet(scrGame, new Vector2(leftXvalue + PlanetXDistance * i + ((float)(FlatRedBallServices.Random.NextDouble() - 0.5) * PlanetPositionRandomSpace * PlanetXDistance),
                    baseY + ((float)(FlatRedBallServices.Random.NextDouble() - 0.5) * PlanetPositionRandomSpace * PlanetYDistance)),
                    PlanetRadius + ((float)(FlatRedBallServices.Random.NextDouble() - 0.5) * PlanetRadiusRandomSpace * PlanetRadius));
            }
        }

        private void CreatePlanet(float baseY)
        {
            #region Find a valid base Y value (has planets in range)

            Vector3 center = Vector3.Zero;
            float y = baseY;
            bool valid;
            int timesTried = 0;
            // Rejection sampling. It picks a random X across the world width around the camera and
            // a Y within ±100 of baseY. It retries while the candidate is closer than the minimum
            // distance to any planet or, once more than one planet exists, has too few planets
            // within the maximum distance.
            do
            {
                valid = true;
                // find planet center positions
                timesTried++;
                // After 100 attempts the loop stops and keeps the last candidate.
                if (timesTried > 100)
                {
                    break;
                }
                center = new Vector3(scrGame.CameraController.Camera.X + FlatRedBallServices.Random.Next(Info.WorldWidth) - WorldHalfWidth, y - FlatRedBallServices.Random.Next(200) + 100f, Planet.PlanetZ);

                // check if a enough other planets are far enough away
                int inRange = 0;
                foreach (Planet p in scrGame.Planets)
                {
                    float dist = (p.Position - center).LengthSquared();
                    if (dist < PlanetMinDistanceSquared)
                    {
                        valid = false;
                        break;
                    }
                    else if (dist < PlanetMaxDistanceSquared)
                    {
                        inRange++;
                    }
                }
                if (inRange < RequiredPlanetsCloseBy && scrGame.Planets.Count > 1)
                {
                    valid = false;
                }
            } while (!valid);
            #endregion
            if (timesTried < 500)
            {
                // Radius comes from Random.Next(70) + 20, so it lies between 20 and 89.
                new Planet(scrGame, new Vector2(center.X, center.Y), FlatRedBallServices.Random.Next(70) + 20);
            }
        }

        private void CreateBGLight(float y)
        {
        }
    }
}
