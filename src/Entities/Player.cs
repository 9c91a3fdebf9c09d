/*
 * Controls the player: three sprites (a body and two eyes) and a dynamic Farseer circle body that
 * the visuals follow. Each Update copies the physics position onto the entity and turns left and
 * right input into starts and stops on two SwingLine objects. Each started swing uses up one beat
 * from BeatsLeft. It also tracks the planet it last hit and changes damping while the two still
 * overlap. Once the last beat is spent, gameState goes from running to Ending. When the body has
 * nearly stopped, the distance is scored and the state becomes Ended.
 */
using System;
using ELSAVEL.Others;
using ELSAVEL.Screens;
using FlatRedBall;
using Microsoft.Xna.Framework;
using FlatRedBall.Input;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using ELSAVEL.Displays;

namespace ELSAVEL.Entities
{
    public class Player : Entity
    {
        public const float Radius = 4f;
        public const float ScaleFactor = 0.4f;

        /// <summary>
        /// This offset is for the left eye, and the right eye uses the same offset with X negated.
        /// It is public because SwingLine reads it so each arm starts at the eye on its own side.
        /// </summary>
        public readonly Vector3 eyeballOffset = new Vector3(-15, 5, 0);
        /// <summary>
        /// running lasts while beats remain. Ending begins after the last beat and lasts until the
        /// body slows. Ended follows once the score has been reported.
        /// </summary>
        enum GameStates
        {
            running,
            Ending,
            Ended
        }
        
        
        GameStates gameState;
        FlatRedBall.Sprite character;
        FlatRedBall.Sprite eyeballLeft;
        FlatRedBall.Sprite eyeballRight;
        public Body PhysicsBody { get; private set; }
        Fixture fixture;
        PlayerHUD playerHUD;

        SwingLine lineLeft;
        SwingLine lineRight;

        public int BeatsLeft { get; private set; }

        /// <summary>
        /// Holds the planet most recently hit, as set by AfterCollision. It is cleared in Update
        /// once the two circles no longer overlap.
        /// </summary>
        Planet collidingWith;

        public float RadiusPhysics { get { return fixture.Shape.Radius; } }

        /// <summary>
        /// Physics Y is divided by 10 and rounded to give the score; for example, Y 123.6 becomes
        /// 12.36 and then 12.
        /// </summary>
        public int Distance { get { return (int)Math.Round(PhysicsBody.Position.Y / 10); } }

        public Player(ScrGame scrGame)
            : base(scrGame)
        {
            X = 70;
#region Sprites
            character = SpriteManager.AddSprite(ContentCentre.texCharacter);
            character.PixelSize = 0.5f;
            character.ScaleX *= ScaleFactor;
            character.ScaleY *= ScaleFactor;
            character.AttachTo(this, false);

            eyeballLeft = SpriteManager.AddSprite(ContentCentre.texEyeball);
            eyeballLeft.PixelSize = 0.5f;
            eyeballLeft.ScaleX *= ScaleFactor;
            eyeballLeft.ScaleY *= ScaleFactor;
            eyeballLeft.AttachTo(this, false);
            eyeballLeft.RelativePosition = eyeballOffset;

            eyeballRight = SpriteManager.AddSprite(ContentCentre.texEyeball);
            eyeballRight.PixelSize = 0.5f;
            eyeballRight.ScaleX *= ScaleFactor;
            eyeballRight.ScaleY *= ScaleFactor;
            eyeballRight.FlipHorizontal = true;
            eyeballRight.AttachTo(this, false);
            eyeballRight.RelativePosition = new Vector3(eyeballOffset.X * -1, eyeballOffset.Y, eyeballOffset.Z);
#endregion
            playerHUD = new PlayerHUD(this);

            lineLeft = new SwingLine(this.scrGame, SwingLine.LineTypes.Left, this);
            lineRight = new SwingLine(this.scrGame, SwingLine.LineTypes.Right, this);

            PhysicsBody = BodyFactory.CreateBody(scrGame.PhysicsWorld);
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.UserData = this;
            // Sleeping is turned off so the body keeps being simulated even when it is nearly
            // still. The Ending check depends on reading its velocity each frame.
            PhysicsBody.SleepingAllowed = false;
            PhysicsBody.LinearDamping = Info.Physics_PlayerDrag;
            // The heavy angular damping and the rotation reset in Update together keep the player
            // upright.
            PhysicsBody.AngularDamping = 1000f;
            // The start position is converted from screen units to physics units; Update divides
            // by the same ratio to convert back.
            PhysicsBody.SetTransform(new Vector2(X, Y) * ScrGame.toPhysicsConversionRatio, RotationZ);
            // Adds a circle of radius 0.19 and density 0.1 in physics units. RadiusPhysics reads
            // this radius back for the overlap test in Update.
            fixture = FixtureFactory.AttachCircle(0.19f, 0.1f, PhysicsBody);
            fixture.Restitution = Info.Physics_PlayerBounce;
            fixture.Friction = 0f;
            fixture.BeforeCollision += BeforeCollision;
            fixture.AfterCollision += AfterCollision;

            // The player starts with an upward speed of 10 physics units per second.
            PhysicsBody.LinearVelocity = Vector2.UnitY * 10;
            BeatsLeft = Info.HeartBeatsAmount;
            gameState = GameStates.running;
        }

        public override void Destroy(bool forced)
        {
            SpriteManager.RemoveSprite(character);
            SpriteManager.RemoveSprite(eyeballLeft);
            SpriteManager.RemoveSprite(eyeballRight);
            playerHUD.Destroy();
            PhysicsBody.FixtureList[0].AfterCollision -= AfterCollision;
            scrGame.PhysicsWorld.RemoveBody(PhysicsBody);
            lineLeft.Destroy();
            lineRight.Destroy();
            base.Destroy(forced);
        }

        public override void Update()
        {
            base.Update();

            // Rotation is set to zero before it is read, so RotationZ always ends up 0.
            PhysicsBody.Rotation = 0;
            Position = new Vector3(PhysicsBody.Position / ScrGame.toPhysicsConversionRatio, Z);
            RotationZ = PhysicsBody.Rotation;

            // A press only acts while the line is Locked onto a planet, and a release only acts
            // while it is Swinging. In the Waiting state, input on that side is ignored.
            if (lineLeft.LineState == SwingLine.LineStates.Locked)
            {
                if (InputManager.Keyboard.KeyPushed(Keys.Left) || InputManager.Xbox360GamePads[0].ButtonPushed(Xbox360GamePad.Button.LeftShoulder))
                {
                    StartSwinging(lineLeft);
                }
            }
            else if (lineLeft.LineState == SwingLine.LineStates.Swinging)
            {
                if (InputManager.Keyboard.KeyReleased(Keys.Left) || InputManager.Xbox360GamePads[0].ButtonReleased(Xbox360GamePad.Button.LeftShoulder))
                {
                    StopSwinging(lineLeft);
                }
            }

            if (lineRight.LineState == SwingLine.LineStates.Locked)
            {
                if (InputManager.Keyboard.KeyPushed(Keys.Right) || InputManager.Xbox360GamePads[0].ButtonPushed(Xbox360GamePad.Button.RightShoulder))
                {
                    StartSwinging(lineRight);
                }
            }
            else if (lineRight.LineState == SwingLine.LineStates.Swinging)
            {
                if (InputManager.Keyboard.KeyReleased(Keys.Right) || InputManager.Xbox360GamePads[0].ButtonReleased(Xbox360GamePad.Button.RightShoulder))
                {
                    StopSwinging(lineRight);
                }
            }

            // The lines are updated after input is handled, so a line that just started or stopped
            // swinging is drawn in its new state in the same frame.
            lineLeft.Update();
            lineRight.Update();

            playerHUD.Update();

            // While the centre distance is less than the sum of the two radii, planet drag is
            // applied every frame. Once they separate, the planet reference is dropped.
            if (collidingWith != null)
            {
                var distanceVector = collidingWith.PhysicsBody.Position - PhysicsBody.Position;
                if (distanceVector.Length() < collidingWith.RadiusPhysics + RadiusPhysics)
                {
                    // keep it for a bit
                    PhysicsBody.LinearDamping = Info.PlayerDragAtPlanets;
                }
                else
                {
                    collidingWith = null;
                }
            }

            // A squared speed below 5 means a speed below about 2.24. For example, velocity (1, 2)
            // has a squared length of exactly 5, so the game keeps waiting.
            if (gameState == GameStates.Ending)
            {
                if (PhysicsBody.LinearVelocity.LengthSquared() < 5f)
                    EndSuccessfulGame();
            }
        }

        /// <summary>
        /// Plays the impact sound when the other body is a planet. Both branches return true, so
        /// every contact is allowed to go ahead.
        /// </summary>
        bool BeforeCollision(Fixture us, Fixture other)
        {
            if (other.Body.UserData is Planet)
            {
                ContentCentre.SoundBank.GetCue("impact").Play();
                return true;
            }
            else return true;
        }

        /// <summary>
        /// Only contacts with planets are recorded, and the planet is told it was hit.
        /// </summary>
        void AfterCollision(Fixture us, Fixture other, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (other.Body.UserData is Planet)
            {
                collidingWith = (Planet)other.Body.UserData;
                collidingWith.CollisionWithPlayer();
            }
        }

        /// <summary>
        /// Does nothing once no beats remain. Otherwise it uses up a beat, starts the line and
        /// hides that side's eye while its arm is out. If that was the last beat (1 to 0), the
        /// swing still starts, but ZeroBeats runs instead of the beat sound.
        /// </summary>
        void StartSwinging(SwingLine line)
        {
            if (BeatsLeft > 0)
            {
                BeatsLeft--;
                line.StartSwinging();
                if (line.LineType == SwingLine.LineTypes.Left)
                {
                    eyeballLeft.Visible = false;
                }
                else
                {
                    // right
                    eyeballRight.Visible = false;
                }

                if (BeatsLeft > 0)
                    ContentCentre.SoundBank.GetCue("beat2").Play();
                else
                    ZeroBeats();
                
            }
        }

        void StopSwinging(SwingLine line)
        {
            line.StopSwinging();
            if (line.LineType == SwingLine.LineTypes.Left)
            {
                eyeballLeft.Visible = true;
            }
            else
            {
                // right
                eyeballRight.Visible = true;
            }
        }

        /// <summary>
        /// The state guard makes this run once. It raises damping to slow the body, shows both eyes
        /// closed and moves to Ending. Update then waits for the speed to drop before scoring.
        /// </summary>
        void ZeroBeats()
        {
            if (gameState == GameStates.running)
            {
                PhysicsBody.LinearDamping = 1.5f;

                // The eye scale is saved before the texture swap and applied again afterwards, so
                // the closed eyes keep the same size.
                float scaleX = eyeballLeft.ScaleX;
                float scaleY = eyeballLeft.ScaleY;
                eyeballLeft.Texture = ContentCentre.texEyeballClosed;
                eyeballLeft.ScaleX = scaleX;
                eyeballLeft.ScaleY = scaleY;
                eyeballLeft.Visible = true;
                eyeballRight.Texture = ContentCentre.texEyeballClosed;
                eyeballRight.ScaleX = scaleX;
                eyeballRight.ScaleY = scaleY;
                eyeballRight.Visible = true;

                ContentCentre.SoundBank.GetCue("flatline").Play();
                
                gameState = GameStates.Ending;
            }
        }

        void EndSuccessfulGame()
        {
            // Only a strictly greater distance sets a new high score; a tie reports false to the
            // HUD.
            if (Distance > Info.HighScore)
            {
                Info.HighScore = Distance;
                playerHUD.GameEnded(true);
            }
            else
            {
                playerHUD.GameEnded(false);
            }
            gameState = GameStates.Ended;
        }
    }
}
