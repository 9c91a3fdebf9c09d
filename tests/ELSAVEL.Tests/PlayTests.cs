/*
 * Plays rounds on the shared game through key presses sent as SDL events, and checks swinging, the
 * planet rows, the end of a run and the Enter and Escape keys. Each test starts its own ScrGame
 * through NewGame, waits on the game thread for the state it needs, and reads the hero's private
 * parts through reflection.
 */
using System.Linq;
using ELSAVEL.Displays;
using ELSAVEL.Entities;
using ELSAVEL.Others;
using ELSAVEL.Screens;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ELSAVEL.Tests
{
    public class PlayTests
    {
        [Fact]
        public void HoldingAnArmSwingsOnItsLockedPlanetAndSpendsOneBeat()
        {
            GameHost host = GameHost.Current;
            ScrGame game = host.NewGame();
            SwingLine left = GameHost.Field<SwingLine>(game.Player, "lineLeft");
            Sprite eye = GameHost.Field<Sprite>(game.Player, "eyeballLeft");
            // An arm locks by itself; after KeyDown has waited its two frames, exactly one planet
            // must be swung on, or Single throws and Run rethrows.
            host.WaitFor(() => left.LineState == SwingLine.LineStates.Locked, 120);

            host.KeyDown(Keys.Left);
            Planet planet = host.Run(() => game.Planets.Single(p => p.State == Planet.PlanetStates.BeingSwungOn));
            Assert.Same(left, planet.LockedBy);
            Assert.Equal(SwingLine.LineStates.Swinging, left.LineState);
            // A run starts with 50 beats, so one swing leaves 49; releasing the key spends none.
            Assert.Equal(49, game.Player.BeatsLeft);
            Assert.False(eye.Visible);

            host.KeyUp(Keys.Left);
            Assert.NotEqual(Planet.PlanetStates.BeingSwungOn, planet.State);
            Assert.NotEqual(SwingLine.LineStates.Swinging, left.LineState);
            Assert.True(eye.Visible);
            Assert.Equal(49, game.Player.BeatsLeft);
        }

        [Fact]
        public void PlanetRowsFillTheViewAndAPlanetTheHeroTouchesIsDestroyed()
        {
            GameHost host = GameHost.Current;
            ScrGame game = host.NewGame();
            host.WaitFrames(5);
            host.Run(() =>
            {
                // These checks share one Run, so all of them see the same frame: planets come in
                // rows of 14, and the top row reaches above the view top less 40.
                Assert.Equal(0, game.Planets.Count % 14);
                Assert.True(game.Planets.Max(p => p.Y) > game.CameraController.GetViewTop - 40);
                Assert.Equal(Info.Physics_PlayerDrag, game.Player.PhysicsBody.LinearDamping);
            });

            SwingLine left = GameHost.Field<SwingLine>(game.Player, "lineLeft");
            host.WaitFor(() => left.LineState == SwingLine.LineStates.Locked, 120);
            host.KeyDown(Keys.Left);
            Planet planet = host.Run(() => game.Planets.Single(p => p.State == Planet.PlanetStates.BeingSwungOn));
            // The arm stays held until the planet is removed, for at most 300 frames.
            host.WaitFor(() => !game.Planets.Contains(planet), 300);
            host.KeyUp(Keys.Left);

            // The hero was pulled into the planet: the contact raised the drag, and it holds.
            Assert.DoesNotContain(planet, game.Entities);
            Assert.Equal(Info.PlayerDragAtPlanets, game.Player.PhysicsBody.LinearDamping);
        }

        [Fact]
        public void FiftySwingsEndTheRunWithOrWithoutANewHighScore()
        {
            GameHost host = GameHost.Current;
            // A high score of 0 is beaten by any distance, so the HUD must show NEW HIGHSCORE and
            // the score it stored.
            Info.HighScore = 0;
            ScrGame game = host.NewGame();
            PlayerHUD hud = SpendAllBeats(host, game);
            Assert.Same(ContentCentre.texEyeballClosed, GameHost.Field<Sprite>(game.Player, "eyeballLeft").Texture);
            // The HUD's private ended flag is polled for up to 1200 frames.
            host.WaitFor(() => GameHost.Field<bool>(hud, "ended"), 1200);
            Assert.Equal("NEW HIGHSCORE", GameHost.Field<Text>(hud, "beatsLabel").DisplayText);
            Assert.True(Info.HighScore > 0);
            Assert.Equal(Info.HighScore + "m high", GameHost.Field<Text>(hud, "distanceLabel").DisplayText);

            // Enter still restarts after the end; this time the score is not beaten.
            Info.HighScore = int.MaxValue;
            // Press has already waited two frames after each edge, so the new ScrGame is current
            // by the time it is read.
            host.Press(Keys.Enter);
            game = Assert.IsType<ScrGame>(host.Run(() => ScreenManager.CurrentScreen));
            hud = SpendAllBeats(host, game);
            host.WaitFor(() => GameHost.Field<bool>(hud, "ended"), 1200);
            Assert.Equal("you died at", GameHost.Field<Text>(hud, "beatsLabel").DisplayText);
            Assert.Equal(int.MaxValue, Info.HighScore);
        }

        [Fact]
        public void EnterRestartsAFreshGameAndEscapeGoesBackToTheMenuWithItsMusic()
        {
            GameHost host = GameHost.Current;
            ScrGame game = host.NewGame();

            host.Press(Keys.Enter);
            ScrGame fresh = Assert.IsType<ScrGame>(host.Run(() => ScreenManager.CurrentScreen));
            Assert.NotSame(game, fresh);
            // The restart empties the old game's Entities, and the fresh hero has all 50 beats
            // again.
            Assert.Empty(game.Entities);
            Assert.Equal(50, fresh.Player.BeatsLeft);

            host.Press(Keys.Escape);
            Assert.IsType<ScrMenu>(host.Run(() => ScreenManager.CurrentScreen));
            // The menu music field, which is null while a game runs, is set again on the menu.
            Assert.NotNull(GameHost.Field<Cue>(host.Game1, "musicMenu"));
        }

        /// <summary>
        /// Presses whichever arm is locked until no beat is left; returns the hero's HUD.
        /// </summary>
        static PlayerHUD SpendAllBeats(GameHost host, ScrGame game)
        {
            SwingLine left = GameHost.Field<SwingLine>(game.Player, "lineLeft");
            SwingLine right = GameHost.Field<SwingLine>(game.Player, "lineRight");
            // Each Press spends one beat; the loop waits up to 600 frames for either arm to lock,
            // and it presses the left arm when both are locked.
            while (game.Player.BeatsLeft > 0)
            {
                host.WaitFor(() => left.LineState == SwingLine.LineStates.Locked || right.LineState == SwingLine.LineStates.Locked, 600);
                host.Press(host.Run(() => left.LineState == SwingLine.LineStates.Locked) ? Keys.Left : Keys.Right);
            }
            // The HUD is read after the loop, once no beat is left.
            return GameHost.Field<PlayerHUD>(game.Player, "playerHUD");
        }
    }
}
