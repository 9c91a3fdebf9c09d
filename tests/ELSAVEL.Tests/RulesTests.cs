/*
 * Runs play rules inside one game frame: each test takes the shared host from GameHost.Current,
 * starts a new ScrGame, then acts and asserts within host.Run. One test checks which planet a left
 * swing line locks onto and how it moves to the next planet as each locked one is destroyed.
 * Another steps one planet through the lock, swing, unlock and collision calls. A third checks how
 * the player's Distance is rounded from its physics height.
 */
using System.Linq;
using ELSAVEL.Entities;
using ELSAVEL.Screens;
using Microsoft.Xna.Framework;
using Xunit;

namespace ELSAVEL.Tests
{
    /// <summary>
    /// The rules the play rests on, run inside one frame of a game so nothing moves meanwhile.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void ArmLocksOntoTheBestRankedPlanetAboveOnItsSideWithinRange()
        {
            GameHost host = GameHost.Current;
            ScrGame game = host.NewGame();
            host.Run(() =>
            {
                // Removes every planet the new game placed, so only the five made below can be
                // chosen.
                game.Planets.ToList().ForEach(p => p.Destroy(false));
                Vector2 at = new Vector2(game.Player.X, game.Player.Y);
                // Nearer by straight distance, but the height counts 2.3 times in the ranking.
                Planet wide = new Planet(game, at + new Vector2(-300, 50), 30);
                // Straight-line distance to high is about 204 and to wide about 304, yet wide is
                // expected to lock first.
                Planet high = new Planet(game, at + new Vector2(-40, 200), 30);
                // These three are the decoys listed before the last step.
                new Planet(game, at + new Vector2(20, 20), 30);
                new Planet(game, at + new Vector2(-20, -20), 30);
                new Planet(game, at + new Vector2(-600, 450), 30);
                SwingLine line = new SwingLine(game, SwingLine.LineTypes.Left, game.Player);

                // One Update is enough for the line to search and lock.
                line.Update();
                Assert.Equal(Planet.PlanetStates.Locked, wide.State);
                Assert.Same(line, wide.LockedBy);

                // With wide gone, the next Update moves the lock to high rather than leaving the
                // line idle.
                wide.Destroy(false);
                line.Update();
                Assert.Same(line, high.LockedBy);

                // Left: one on the right, one below and one out of range.
                high.Destroy(false);
                line.Update();
                // With no planet left on its side, above and in range, the line stays Waiting.
                Assert.Equal(SwingLine.LineStates.Waiting, line.LineState);
                line.Destroy();
            });
        }

        [Fact]
        public void PlanetLockStatesFollowTheLinesThatLockAndSwing()
        {
            GameHost host = GameHost.Current;
            ScrGame game = host.NewGame();
            host.Run(() =>
            {
                Planet planet = new Planet(game, new Vector2(game.Player.X, game.Player.Y + 5000), 30);
                SwingLine left = new SwingLine(game, SwingLine.LineTypes.Left, game.Player);
                SwingLine right = new SwingLine(game, SwingLine.LineTypes.Right, game.Player);

                // After this lock only the left line may lock the planet again.
                planet.PlanetLocked(left);
                Assert.True(planet.CanLineLockOn(left));
                Assert.False(planet.CanLineLockOn(right));

                // A swing by another line changes State but keeps LockedBy on left, and left can
                // no longer lock.
                planet.StartedSwinging(right);
                Assert.Equal(Planet.PlanetStates.BeingSwungOn, planet.State);
                Assert.Same(left, planet.LockedBy);
                Assert.False(planet.CanLineLockOn(left));

                // Unlocking clears LockedBy but leaves the swing state in place.
                planet.PlanetUnlocked();
                Assert.Equal(Planet.PlanetStates.BeingSwungOn, planet.State);
                Assert.Null(planet.LockedBy);

                // Only once the swing stops and the planet is unlocked does State return to
                // Unlocked.
                planet.StoppedSwinging();
                Assert.True(planet.CanLineLockOn(right));
                planet.PlanetUnlocked();
                Assert.Equal(Planet.PlanetStates.Unlocked, planet.State);

                // A hit by the player bars every line, and the next Update marks the planet for
                // removal.
                planet.CollisionWithPlayer();
                Assert.False(planet.CanLineLockOn(left));
                planet.Update();
                Assert.True(planet.DestroyMe);
                left.Destroy();
                right.Destroy();
            });
        }

        [Fact]
        public void DistanceIsThePhysicsHeightOverTenRounded()
        {
            GameHost host = GameHost.Current;
            ScrGame game = host.NewGame();
            host.Run(() =>
            {
                Vector2 was = game.Player.PhysicsBody.Position;
                game.Player.PhysicsBody.Position = new Vector2(was.X, 123.4f);
                // Height 123.4 over ten is 12.34, which rounds to 12; 127 gives 12.7 and rounds to
                // 13.
                Assert.Equal(12, game.Player.Distance);
                game.Player.PhysicsBody.Position = new Vector2(was.X, 127f);
                Assert.Equal(13, game.Player.Distance);
                // Puts the body back where it was, since the host is shared.
                game.Player.PhysicsBody.Position = was;
            });
        }
    }
}
