/*
 * Runs the gameplay screen. It owns the Farseer world with downward gravity, the entity and planet
 * lists, the player, the camera controller and the world controller. Initialize creates the player
 * first, because both controllers need it as a target, and then fills the world. While Running,
 * each Activity call steps physics by a fixed interval, updates entities, destroys those flagged,
 * then moves the camera and the world controller. The restart and menu keys are checked in every
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELSAVEL.Others;
using FlatRedBall;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FlatRedBall.Graphics;
using ELSAVEL.Entities;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using System.Diagnostics;
using FarseerPhysics.Factories;
using ELSAVEL.Controllers;
using Microsoft.Xna.Framework.Audio;

namespace ELSAVEL.Screens
{
    public class ScrGame : Screen
    {
        /// <summary>
        /// Screen units to physics units.
        /// </summary>
        public const float toPhysicsConversionRatio = Info.PhysicsScale;

        public enum GameStates
        {
            Initializing,
            Running,
            GameOver
        }

        public GameStates State { get; private set; }

        public List<Entity> Entities { get; private set; }
        public List<Planet> Planets { get; private set; }

        public World PhysicsWorld { get; private set; }

        public Player Player { get; private set; }
        public CameraController CameraController { get; private set; }
        public GravityController GravityController { get; private set; }

        WorldController worldController;

        Cue musicCue;

        public ScrGame()
            : base("GameScreenContentManager")
        {
            Entities = new List<Entity>();
            Planets = new List<Planet>();
            // Gravity points along negative Y, which is downwards.
            PhysicsWorld = new World(Vector2.UnitY * -Info.PhysicsGravity);
            State = GameStates.Initializing;
        }
        #region Initialize methods

        public override void Initialize(bool addToManagers)
        {
            base.Initialize(addToManagers);

            Player = new Player(this);

            CameraController = new CameraController(this, SpriteManager.Camera, Player);

            worldController = new WorldController(this, Player);
            worldController.FillEmptyWorld();

            State = GameStates.Running;

            musicCue = ContentCentre.SoundBank.GetCue("ingame music");
            musicCue.Play();
        }
        #endregion

        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);
            if (State == GameStates.Running)
            {
                // Each frame advances the simulation by a fixed 1/PhysicsStepFrequency seconds,
                // whatever the real frame time.
                PhysicsWorld.Step(1f / Info.PhysicsStepFrequency);
                PhysicsWorld.ClearForces();

                Entities.ForEach(o => o.Update());
                // The flagged entities are copied with ToList first, so Entities can change during
                // the Destroy calls without breaking the enumeration.
                Entities.Where(o => o.DestroyMe).ToList().ForEach(o => o.Destroy(false));

                // The camera moves after physics and the entity updates, so it follows positions
                // from this frame's step.
                CameraController.Update();
                worldController.Update();
            }

            if (InputManager.Keyboard.KeyReleased(Keys.Enter) || InputManager.Xbox360GamePads[0].ButtonReleased(Xbox360GamePad.Button.Start))
            {
                Restart();
            }
            else if (InputManager.Keyboard.KeyReleased(Keys.Escape) || InputManager.Xbox360GamePads[0].ButtonReleased(Xbox360GamePad.Button.Back))
            {
                (FlatRedBallServices.Game as Game1).GoToMenu();
            }
        }

        public override void Destroy()
        {
            // Entities are destroyed with forced set to true, and then the list is cleared.
            Entities.ForEach(o => o.Destroy(true));
            Entities.Clear();
            worldController.Destroy();
            CameraController.Destroy();
            musicCue.Stop(AudioStopOptions.AsAuthored);
            base.Destroy();
        }

        /// <summary>
        /// Planets are kept in a second list as well, so the line search in SwingLine only scans
        /// planets.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            Entities.Add(entity);
            if (entity is Planet)
                Planets.Add((Planet)entity);
        }

        public void RemoveEntity(Entity entity)
        {
            Entities.Remove(entity);
            // Only entities that were added as planets are removed from Planets.
            if (Planets.Contains(entity))
                Planets.Remove((Planet)entity);
        }

        public void Restart()
        {
            // Moves to a new screen of this same type, found by its full type name.
            MoveToScreen(this.GetType().FullName);
        }

        public void PlayerDied()
        {
            // Leaving Running stops physics and updates in Activity, while the restart and menu
            // input keeps working.
            State = GameStates.GameOver;
        }
    }
}
