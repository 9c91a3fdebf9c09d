/*
 * A round obstacle that the player's swing lines attach to. Each planet pairs a tinted sprite with
 * a static Farseer circle body whose UserData points back to the planet. Update copies the body's
 * position and rotation back into pixel space and flags the planet for removal. Swing lines drive
 * a small state machine through PlanetLocked, PlanetUnlocked, StartedSwinging and StoppedSwinging;
 * CanLineLockOn decides which lines may attach. Destroy unhooks the collision handler and removes
 * both the sprite and the body.
 */
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using FlatRedBall;
using ELSAVEL.Screens;
using ELSAVEL.Others;

namespace ELSAVEL.Entities
{
    public class Planet : Entity
    {
        public enum PlanetStates
        {
            Unlocked,
            Locked,
            BeingSwungOn,
            WasSwungOn,
            AboutToDestroy
        }

        public const float PlanetZ = -0.02f;
        Sprite sprite;

        public float Radius { get; private set; }
        /// <summary>
        /// Radius of the physics circle in physics units, which is 0.9 × Radius × the conversion
        /// ratio.
        /// </summary>
        public float RadiusPhysics
        {
            get { return fixture.Shape.Radius; }
        }

        private Fixture fixture;

        public Body PhysicsBody { get; private set; }
        public PlanetStates State { get; private set; }
        public SwingLine LockedBy { get; private set; }
        
        private readonly Vector4 startingColor = new Vector4(0.2f, 0.2f, 1f, 1f);
        private readonly Vector4 usedColor = new Vector4(0.1f, 0.1f, 0.2f, 1f);

        public Planet(ScrGame scrGame, Vector2 position, float radius)
            : base(scrGame)
        {
            Position = new Vector3(position, PlanetZ);
            // A random rotation in [0, 2π), also handed to the body in SetTransform so the sprite
            // and body start aligned.
            base.RotationZ = (float)(FlatRedBallServices.Random.NextDouble() * 2 * Math.PI);
            this.Radius = radius;

            // create the sprite
            sprite = SpriteManager.AddSprite(ContentCentre.texPlanet);
            sprite.PixelSize = 0.5f;
            sprite.ScaleX = sprite.ScaleY = Radius;
            sprite.AttachTo(this);
            sprite.Red = startingColor.X;
            sprite.Green = startingColor.Y;
            sprite.Blue = startingColor.Z;
            sprite.Alpha = startingColor.W;

            // create the physical body that we can collide with
            this.PhysicsBody = FarseerPhysics.Factories.BodyFactory.CreateBody(this.scrGame.PhysicsWorld);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.UserData = this;
            PhysicsBody.SleepingAllowed = true;
            PhysicsBody.IgnoreGravity = true;
            PhysicsBody.LinearDamping = 0.7f;
            PhysicsBody.AngularDamping = 1.5f;
            // The pixel position is scaled into physics units here; Update divides by the same
            // ratio to convert back.
            PhysicsBody.SetTransform(new Vector2(X, Y) * ScrGame.toPhysicsConversionRatio, RotationZ);
            // The collision circle is 10% smaller than the drawn radius.
            this.fixture = FarseerPhysics.Factories.FixtureFactory.AttachCircle(Radius * 0.9f * ScrGame.toPhysicsConversionRatio, 0.1f, PhysicsBody);
            fixture.Restitution = Info.PhysicsPlanetBounce;
            fixture.Friction = 0f;
            fixture.AfterCollision += new AfterCollisionEventHandler(AfterCollision);
            State = PlanetStates.Unlocked;
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(sprite);
            // The constructor attaches a single fixture, so index 0 is the one whose event was
            // subscribed.
            PhysicsBody.FixtureList[0].AfterCollision -= new AfterCollisionEventHandler(AfterCollision);
            scrGame.PhysicsWorld.RemoveBody(PhysicsBody);
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();
            // keep in sync with physichs body
            // Position in pixels is 20 times bigger than in game meters
            this.Position = new Vector3(PhysicsBody.Position / Screens.ScrGame.toPhysicsConversionRatio, Z);
            base.RotationZ = this.PhysicsBody.Rotation;

            // A planet is removed after the player hits it. It is also removed when it is free
            // (Unlocked or WasSwungOn), lies more than one camera height below the view bottom,
            // and the player's vertical velocity is negative. Locked and BeingSwungOn planets are
            // kept.
            if (State == PlanetStates.AboutToDestroy ||
                ((State == PlanetStates.Unlocked || State == PlanetStates.WasSwungOn) &&
                  Y < scrGame.CameraController.GetViewBottom - Info.CameraHeight &&
                  scrGame.Player.PhysicsBody.LinearVelocity.Y < 0))
            {
                DestroyMe = true;
            }
        }

        public bool CanLineLockOn(SwingLine line)
        {
            // A locked planet accepts only the line that locked it. BeingSwungOn and
            // AboutToDestroy reject every line.
            if (State == PlanetStates.Unlocked || State == PlanetStates.WasSwungOn || (State == PlanetStates.Locked && LockedBy.Equals(line)))
                return true;
            return false;
        }

        public void PlanetLocked(SwingLine swingLine)
        {
            State = PlanetStates.Locked;
            LockedBy = swingLine;
        }

        public void PlanetUnlocked()
        {
            // Both Locked and WasSwungOn return to Unlocked, while other states keep their value.
            // LockedBy is cleared in every case.
            if (State == PlanetStates.Locked)
            {
                State = PlanetStates.Unlocked;
            }
            else if (State == PlanetStates.WasSwungOn)
            {
                State = PlanetStates.Unlocked;
            }
            LockedBy = null;
        }

        public void StartedSwinging(SwingLine line)
        {
            // An existing lock is kept, so the line that locked the planet stays recorded.
            if (LockedBy == null) LockedBy = line;
            State = PlanetStates.BeingSwungOn;
            UpdateSprite(true);
        }

        public void StoppedSwinging()
        {
            State = PlanetStates.WasSwungOn;
            UpdateSprite(false);
        }

        public void CollisionWithPlayer()
        {
            State = PlanetStates.AboutToDestroy;
        }

        private void AfterCollision(Fixture us, Fixture other, Contact contact)
        {
        }

        #region Helper methods

        private void UpdateSprite(bool lit)
        {
            // The scale is saved and restored around the texture swap, so the radius-based size
            // survives even if assigning a texture resizes the sprite.
            float sx = sprite.ScaleX, sy = sprite.ScaleY;
            sprite.Texture = lit ? ContentCentre.texPlanetLit : ContentCentre.texPlanet;
            sprite.ScaleX = sx;
            sprite.ScaleY = sy;
        }

        #endregion
    }
}
