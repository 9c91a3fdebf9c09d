/*
 * Checks the startup path against the record GameHost keeps of screens and their frames, then
 * drives the menu with key presses and checks what a screen change unregisters. Private fields and
 * the managers' internal lists are read through reflection, and code that touches the game's
 * objects runs on its thread through Run.
 */
using System.Linq;
using ELSAVEL.Others;
using ELSAVEL.Screens;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ELSAVEL.Tests
{
    public class FrontEndTests
    {
        [Fact]
        public void LoadingScreenLoadsAllContentOnItsSecondFrameThenShowsTheFirstSplash()
        {
            GameHost host = GameHost.Current;

            // Screens holds each screen with the frame it was first seen on: loading is entry 0
            // and the first splash is entry 1, one frame later.
            Assert.IsType<ScrSplash1>(host.Screens[1].Screen);
            Assert.Equal(host.Screens[0].Frame + 1, host.Screens[1].Frame);
            // GetValue(null) reads each public Texture2D field as a static, and each must be
            // loaded by now.
            foreach (var field in typeof(ContentCentre).GetFields().Where(f => f.FieldType == typeof(Texture2D)))
                Assert.NotNull(field.GetValue(null));
            Assert.True(ContentCentre.font64 != null && ContentCentre.font128 != null);
            // Fetching, playing and stopping each named cue checks that the sound bank has it; an
            // exception on the game thread is rethrown by Run and fails the test.
            host.Run(() =>
            {
                foreach (string name in new[] { "outgame music", "ingame music", "impact", "beat2", "flatline" })
                {
                    Cue cue = ContentCentre.SoundBank.GetCue(name);
                    cue.Play();
                    cue.Stop(AudioStopOptions.Immediate);
                }
            });
        }

        [Fact]
        public void SplashScreensShowThreeAndFiveSecondsThenTheMenu()
        {
            var screens = GameHost.Current.Screens;

            Assert.Equal(new[] { typeof(ScrLoad), typeof(ScrSplash1), typeof(ScrSplash2), typeof(ScrMenu) }, screens.Take(4).Select(s => s.Screen.GetType()));
            // Three and five seconds are 180 and 300 frames at 60 frames a second; the range
            // allows two frames of slack in when the change is first seen.
            Assert.InRange(screens[2].Frame - screens[1].Frame, 180, 182);
            Assert.InRange(screens[3].Frame - screens[2].Frame, 300, 302);
        }

        [Fact]
        public void MenuKeysShowCreditsAndStartAGame()
        {
            GameHost host = GameHost.Current;
            // With no high score the menu label reads none; once 42 is set and the menu is built
            // again, it reads 42m.
            Info.HighScore = 0;
            ScrMenu menu = host.Menu();
            Sprite sprite = GameHost.Field<Sprite>(menu, "sprite");
            Text highscore = GameHost.Field<Text>(menu, "highscoreLabel");
            Text version = GameHost.Field<Text>(menu, "versionLabel");
            Assert.Equal("none", highscore.DisplayText);
            Assert.False(version.Visible);

            host.Press(Keys.Right);
            Assert.Same(ContentCentre.texScreenCredits, sprite.Texture);
            Assert.True(version.Visible && !highscore.Visible);
            Assert.Equal("v1.1", version.DisplayText);

            // Escape on the credits returns to the same menu screen instead of leaving the game.
            host.Press(Keys.Escape);
            Assert.Same(ContentCentre.texScreenMenu, sprite.Texture);
            Assert.True(highscore.Visible && !version.Visible);
            Assert.Same(menu, host.Run(() => ScreenManager.CurrentScreen));

            Info.HighScore = 42;
            menu = host.Menu();
            Assert.Equal("42m", GameHost.Field<Text>(menu, "highscoreLabel").DisplayText);

            host.Press(Keys.Enter);
            Assert.IsType<ScrGame>(host.Run(() => ScreenManager.CurrentScreen));
            Assert.Null(GameHost.Field<Cue>(host.Game1, "musicMenu"));
        }

        [Fact]
        public void ScreenChangeRemovesTheOldScreensSpritesTextsAndEntities()
        {
            GameHost host = GameHost.Current;
            ScrMenu menu = host.Menu();
            Sprite menuSprite = GameHost.Field<Sprite>(menu, "sprite");
            Text menuLabel = GameHost.Field<Text>(menu, "highscoreLabel");
            Assert.Contains(menuSprite, GameHost.Managed(typeof(SpriteManager), "Sprites").Cast<object>());

            ScrGame game = host.NewGame();
            Assert.DoesNotContain(menuSprite, GameHost.Managed(typeof(SpriteManager), "Sprites").Cast<object>());
            Assert.DoesNotContain(menuLabel, GameHost.Managed(typeof(TextManager), "Texts").Cast<object>());

            // The hero sprite is taken before leaving, then checked gone from Sprites, and the
            // player gone from PositionedObjects.
            Sprite hero = GameHost.Field<Sprite>(game.Player, "character");
            host.Menu();
            Assert.Empty(game.Entities);
            Assert.DoesNotContain(hero, GameHost.Managed(typeof(SpriteManager), "Sprites").Cast<object>());
            Assert.DoesNotContain(game.Player, GameHost.Managed(typeof(SpriteManager), "PositionedObjects").Cast<object>());
        }
    }
}
