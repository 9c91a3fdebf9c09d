using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ELSAVEL.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELSAVEL.Tests
{
    /// <summary>
    /// Runs one Game1 in its own loop on its own thread (the thread owns the GL context). Tests
    /// run code between frames through a game component and press keys as SDL events, which the
    /// loop reads the way it reads a real keyboard.
    /// </summary>
    public sealed class GameHost : GameComponent
    {
        #region Fields

        static GameHost current;

        static readonly ManualResetEventSlim starting = new ManualResetEventSlim();

        readonly ConcurrentQueue<Action> updates = new ConcurrentQueue<Action>();
        readonly ManualResetEventSlim exited = new ManualResetEventSlim();
        Exception failure;
        int frames;

        #endregion
        #region Properties

        public Game1 Game1 { get; private set; }

        /// <summary>
        /// Each screen the game has shown, with the frame it was first seen on.
        /// </summary>
        public List<(int Frame, Screen Screen)> Screens { get; } = new List<(int, Screen)>();

        public bool Exited { get { return exited.IsSet; } }

        #endregion

        GameHost(Game1 game) : base(game)
        {
            Game1 = game;
            game.Components.Add(this);
        }

        /// <summary>
        /// The one game of the test run (MonoGame runs one game a process), started on first use
        /// and left to reach the menu by itself.
        /// </summary>
        public static GameHost Current
        {
            get
            {
                lock (starting)
                {
                    if (current == null)
                    {
                        Thread thread = new Thread(() =>
                        {
                            try
                            {
                                using (Game1 game = new Game1())
                                {
                                    current = new GameHost(game);
                                    starting.Set();
                                    game.Run();
                                }
                            }
                            catch (Exception e)
                            {
                                current.failure = e;
                            }
                            current.exited.Set();
                            starting.Set();
                        });
                        thread.IsBackground = true;
                        thread.Start();
                        starting.Wait();
                        current.WaitFor(() => ScreenManager.CurrentScreen is ScrMenu, 900);
                    }
                    return current;
                }
            }
        }

        #region Frames

        public override void Update(GameTime gameTime)
        {
            frames++;
            if (Screens.Count == 0 || Screens[Screens.Count - 1].Screen != ScreenManager.CurrentScreen)
                Screens.Add((frames, ScreenManager.CurrentScreen));
            Action action;
            while (updates.TryDequeue(out action))
                action();
        }

        /// <summary>
        /// Runs the function on the game thread after the next update and returns its result.
        /// </summary>
        public T Run<T>(Func<T> function)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            updates.Enqueue(() =>
            {
                try { result = function(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            while (!done.Wait(100))
                Assert.False(Exited, "the game has exited: " + failure);
            if (error != null)
                throw new Exception("on the game thread", error);
            return result;
        }

        public void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        public void WaitFrames(int count)
        {
            int end = Run(() => frames) + count;
            while (Run(() => frames) < end)
            {
            }
        }

        /// <summary>
        /// Waits until the condition, checked on the game thread once a frame, holds.
        /// </summary>
        public void WaitFor(Func<bool> condition, int maxFrames)
        {
            int start = Run(() => frames);
            while (!Run(condition))
                Assert.True(Run(() => frames) - start < maxFrames, "condition not met in " + maxFrames + " frames");
        }

        /// <summary>
        /// Moves the running game to a screen through Game1, as the game does, and returns it.
        /// </summary>
        public T MoveTo<T>(Action move) where T : Screen
        {
            Screen before = Run(() => ScreenManager.CurrentScreen);
            Run(move);
            WaitFor(() => ScreenManager.CurrentScreen != before, 10);
            return Assert.IsType<T>(Run(() => ScreenManager.CurrentScreen));
        }

        public ScrGame NewGame()
        {
            return MoveTo<ScrGame>(() => Game1.StartGameFromMenu());
        }

        public ScrMenu Menu()
        {
            return MoveTo<ScrMenu>(() => Game1.GoToMenu());
        }

        #endregion
        #region Keys

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(byte[] sdlEvent);

        public void KeyDown(Keys key)
        {
            PushKey(0x300, key);
            WaitFrames(2);
        }

        public void KeyUp(Keys key)
        {
            PushKey(0x301, key);
            WaitFrames(2);
        }

        public void Press(Keys key)
        {
            KeyDown(key);
            KeyUp(key);
        }

        /// <summary>
        /// Presses a key that ends the game loop; true when the loop has ended.
        /// </summary>
        public bool PressToExit(Keys key)
        {
            KeyDown(key);
            PushKey(0x301, key);
            return exited.Wait(10000);
        }

        /// <summary>
        /// An SDL keyboard event: type, then the key symbol at byte 20.
        /// </summary>
        static void PushKey(uint type, Keys key)
        {
            int symbol = key == Keys.Enter ? 13 : key == Keys.Escape ? 27 : key == Keys.Left ? 0x40000050 : 0x4000004F;
            byte[] sdlEvent = new byte[56];
            BitConverter.GetBytes(type).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(type == 0x300 ? 1 : 0);
            BitConverter.GetBytes(symbol).CopyTo(sdlEvent, 20);
            Assert.Equal(1, SDL_PushEvent(sdlEvent));
        }

        #endregion
        #region Reflection

        /// <summary>
        /// A private field of one of the game's objects.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// An internal static list of the engine stand-in's managers (what is drawn).
        /// </summary>
        public static IList Managed(Type manager, string name)
        {
            return (IList)manager.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        #endregion
    }
}
