/*
 * Gathers the game's tuning values in one static table: resolution, physics, player and planet
 * behaviour, audio and input bindings. Game1 reads CameraWidth, CameraHeight and backgroundColor
 * from it. Const values are copied into the calling code at compile time, so a change takes effect
 * only after dependents are rebuilt.
 */
using System;
using FlatRedBall;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using FlatRedBall.Input;

namespace ELSAVEL.Others
{
    public static class Info
    {
        #region Version
        public const string VersionText = "v1.1";
        #endregion

        #region Game
        public const bool Fullscreen = true;
        public const int ResolutionWidth = 1280;
        public const int ResolutionHeight = 720;

        /// <summary>
        /// Virtual resolution that the FRB camera uses. Its aspect ratio decides the letterbox bars
        /// that GetProperDestinationRectangle computes.
        /// </summary>
        public const int CameraWidth = 1280;
        public const int CameraHeight = 720;

        public const int WorldWidth = 5000;
        #endregion

        #region Physics
        public const float PhysicsStepFrequency = 60f;
        public const float PhysicsScale = 0.05f;
        public const float PhysicsGravity = 0f;

        public const float Physics_PlayerDrag = 0.5f;
        public const float Physics_PlayerBounce = 0.2f;

        public const float PhysicsPlanetBounce = 0.2f;

        public const float LineStrength = 0.5f;
        public const float LineDamping = 0f;

        public const float LineLengthFraction = 0;
        public const bool LineFixedLifeTime = false;
        public const float LineLifeTime = 0.2f;
        public const bool LineBreaksWhenPassed = false;
        #endregion

        #region Player
        public const bool PlayerDiesAtCollision = false;
        public const bool PlayerCollidesWithPlanets = true;
        public const float PlayerDragAtPlanets = 2f;
        #endregion

        #region Planets
        public const bool PlanetDestroyOnCollision = true;
        #endregion

        #region Audio
        public const int HeartBeatsAmount = 50;
        #endregion

        #region Input
        public const bool UseGController = false;
        public const float GControllerStrength = 100f;
        /// <summary>
        /// Each action pairs one keyboard key with one Xbox 360 gamepad button.
        /// </summary>
        public const Keys SwingLeftKey = Keys.Left;
        public const Xbox360GamePad.Button SwingLeftXbox = Xbox360GamePad.Button.LeftShoulder;
        public const Keys SwingRightKey = Keys.Right;
        public const Xbox360GamePad.Button SwingRightXbox = Xbox360GamePad.Button.RightShoulder;
        public const Keys StartKey = Keys.Enter;
        public const Xbox360GamePad.Button StartXbox = Xbox360GamePad.Button.Start;
        public const Keys BackKey = Keys.Escape;
        public const Xbox360GamePad.Button BackXbox = Xbox360GamePad.Button.Back;
        #endregion

        #region Misc
        /// <summary>
        /// This is static readonly rather than const because Color is a struct, and C# allows const
        /// only for primitive types, strings and enums.
        /// </summary>
        public static readonly Color backgroundColor = Color.Black;
        /// <summary>
        /// HighScore is the only mutable member. It is static, so it holds one value for the whole
        /// process and starts at 0.
        /// </summary>
        public static int HighScore = 0;
        #endregion
    }
}
