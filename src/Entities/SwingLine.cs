/*
 * Handles one of the player's two grappling lines, either the left or the right. While not
 * swinging, each Update picks the nearest eligible planet above the player on its own side and
 * keeps the lock notifications on the planets in step. Its state is Waiting with no target, or
 * Locked with a target. While Locked it shows a searchlight sprite towards the planet, and while
 * Swinging it shows three arm sprites instead. StartSwinging joins the player and planet bodies
 * with a Farseer distance joint, and StopSwinging removes it, putting the line back to Locked.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using FlatRedBall;
using FarseerPhysics.Dynamics.Joints;
using ELSAVEL.Screens;
using ELSAVEL.Others;
using Microsoft.Xna.Framework.Graphics;

namespace ELSAVEL.Entities
{
    public class SwingLine
    {
        /// <summary>
        /// The range is compared with squared length to avoid a square root; 500000 means a range
        /// of about 707 screen units.
        /// </summary>
        const float MaxSquaredLength = 500000;
        /// <summary>
        /// Vertical distance counts 2.3 times as much as horizontal distance in the ranking. Take a
        /// planet at dx 100, dy 50, which scores 215, and one at dx 20, dy 100, which scores 250:
        /// the first is chosen.
        /// </summary>
        const float YAxisPenalty = 2.3f;
        const float LineZ = 1f;

        public enum LineTypes
        {
            Left,
            Right
        }

        public enum LineStates
        {
            Waiting,
            Locked,
            Swinging
        }

        public LineTypes LineType { get; private set; }
        public LineStates LineState { get; private set; }

        ScrGame scrGame;
        Player player;
        FlatRedBall.Sprite searchLight;

        FlatRedBall.Sprite armStart;
        FlatRedBall.Sprite armMiddle;
        FlatRedBall.Sprite armEnd;

        readonly Vector3 armStartOffset;

        Planet planetLockOn;

        DistanceJoint joint;
        double timeSinceLineLives;

        public SwingLine(Screens.ScrGame scrGame, LineTypes lineType, Player player)
        {
            this.scrGame = scrGame;
            LineType = lineType;
            this.player = player;
            LineState = LineStates.Waiting;
            planetLockOn = null; // no lock

            searchLight = SpriteManager.AddSprite(lineType == LineTypes.Left ? ContentCentre.texSearchlightLeft : ContentCentre.texSearchlightRight);
            searchLight.PixelSize = 0.5f;
            searchLight.ScaleY *= 0.5f;
            searchLight.Alpha = 0.9f;

            armStart = SpriteManager.AddSprite(ContentCentre.texArmStart);
            armStart.PixelSize = 0.5f;
            armStart.ScaleX *= Player.ScaleFactor;
            armStart.ScaleY *= Player.ScaleFactor;
            armStart.Visible = false;

            armMiddle = SpriteManager.AddSprite(ContentCentre.texArmMiddle);
            armMiddle.PixelSize = 0.5f;
            armMiddle.ScaleY *= Player.ScaleFactor;
            armMiddle.Visible = false;

            armEnd = SpriteManager.AddSprite(ContentCentre.texArmEnd);
            armEnd.PixelSize = 0.5f;
            armEnd.ScaleX *= Player.ScaleFactor;
            armEnd.ScaleY *= Player.ScaleFactor;
            armEnd.Visible = false;

            // The left line keeps the eye offset's X, and the right line negates it, so each arm
            // starts at its own eye. Z is replaced with the line depth.
            armStartOffset = new Vector3(player.eyeballOffset.X * (lineType == LineTypes.Left ? 1 : -1), player.eyeballOffset.Y, LineZ);
        }

        public void Destroy()
        {
            SpriteManager.RemoveSprite(searchLight);
            SpriteManager.RemoveSprite(armStart);
            SpriteManager.RemoveSprite(armMiddle);
            SpriteManager.RemoveSprite(armEnd);

            // A held lock is released so the planet is not left marked as locked.
            if (planetLockOn != null)
            {
                planetLockOn.PlanetUnlocked();
            }
        }

        public void Update()
        {
            // Retargeting is skipped while swinging, so the planet tied to the joint cannot change
            // mid-swing.
            if (LineState != LineStates.Swinging)
            {
                // see if we can find a new planet to lock onto
                var choice = scrGame.Planets.Where(p => p.Y > player.Y && p.CanLineLockOn(this) && (p.Position - player.Position).LengthSquared() < MaxSquaredLength
                    && ((this.LineType == LineTypes.Left && p.X < player.X) || (this.LineType == LineTypes.Right && p.X > player.X)))
                    .OrderBy(p => Math.Abs(p.Position.X - player.Position.X) + Math.Abs(p.Position.Y - player.Position.Y) * YAxisPenalty) // up the top first, would have prefered a euclidean distance but has performance hit
                    .FirstOrDefault();
                // In this branch the state can only be Waiting or Locked. Only a Locked line has a
                // planet to unlock, and the new state follows from whether a planet was found.
                if (choice != planetLockOn)
                {
                    if (LineState == LineStates.Locked)
                        planetLockOn.PlanetUnlocked();

                    planetLockOn = choice;

                    if (planetLockOn != null)
                    {
                        planetLockOn.PlanetLocked(this);
                        LineState = LineStates.Locked;
                    }
                    else
                    {
                        LineState = LineStates.Waiting;
                    }
                }
            }

            if (LineState == LineStates.Waiting)
            {
                // A zero width hides the searchlight without changing its Visible flag.
                searchLight.ScaleX = 0;
            }
            else
            {
                // The searchlight is centred halfway between the player and the planet. Its ScaleX
                // is a half-width, so 0.45 of the distance spans 90% of the gap; a distance of 200
                // gives a 180-unit beam.
                searchLight.Position = new Vector3(player.X + (planetLockOn.X - player.X) / 2,
                    player.Y + (planetLockOn.Y - player.Y) / 2, LineZ);
                searchLight.ScaleX = (planetLockOn.Position - player.Position).Length() * 0.45f;
                searchLight.RotationZ = (float)Math.Atan2(planetLockOn.Y - player.Y, planetLockOn.X - player.X);

                armStart.Position = player.Position + armStartOffset;
                // This works out to the planet's own position. The middle sprite sits at the
                // midpoint with a half-width of half the arm length, so it exactly fills the span
                // from start to end.
                armEnd.Position = armStart.Position + (planetLockOn.Position - armStart.Position);
                armMiddle.Position = armStart.Position + (armEnd.Position - armStart.Position) * 0.5f;
                armMiddle.ScaleX = (armEnd.Position - armStart.Position).Length() * 0.5f;

                armStart.RotationZ = armMiddle.RotationZ = armEnd.RotationZ = (float)Math.Atan2(armEnd.Y - armStart.Y, armEnd.X - armStart.X);

                if (LineState == LineStates.Swinging)
                {
                    searchLight.Visible = false;
                    armStart.Visible = armMiddle.Visible = armEnd.Visible = true;
                }
                else
                {
                    searchLight.Visible = true;
                    armStart.Visible = armMiddle.Visible = armEnd.Visible = false;
                }
            }

            // This runs after the visibility choices above, so once no beats remain it hides
            // everything.
            if (player.BeatsLeft < 1)
            {
                // hide all of the lines
                searchLight.Visible = armStart.Visible = armMiddle.Visible = armEnd.Visible = false;
            }
        }

        /// <summary>
        /// Needs a locked planet; Player only calls this while LineState is Locked. Zero local
        /// anchors join the two body centres. CollideConnected lets the player still collide with
        /// the planet it is tied to.
        /// </summary>
        public void StartSwinging()
        {
            joint = new DistanceJoint(player.PhysicsBody, planetLockOn.PhysicsBody, Vector2.Zero, Vector2.Zero);
            joint.Frequency = Info.LineStrength;
            joint.DampingRatio = Info.LineDamping;
            // A length fraction of 0 gives a rest length of 0, so the soft spring (0.5 Hz,
            // undamped) pulls the hero straight at the planet's centre.
            joint.Length = (player.PhysicsBody.Position - planetLockOn.PhysicsBody.Position).Length() * Info.LineLengthFraction;
            joint.CollideConnected = true;

            scrGame.PhysicsWorld.AddJoint(joint);
            LineState = LineStates.Swinging;
            timeSinceLineLives = 0;

            planetLockOn.StartedSwinging(this);
        }

        /// <summary>
        /// The line goes back to Locked rather than Waiting, so the next Update can keep this
        /// planet or move to a better one.
        /// </summary>
        public void StopSwinging()
        {
            scrGame.PhysicsWorld.RemoveJoint(joint);
            LineState = LineStates.Locked;

            planetLockOn.StoppedSwinging();
        }
    }
}
