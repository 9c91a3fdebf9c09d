using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ELSAVEL;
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

        readonly ConcurrentQueue<Action> updates = new ConcurrentQueue<Action>();
        readonly Thread thread;
        int frames;

        #endregion
        #region Properties

        public Game1 Game1 { get; private set; }

        /// <summary>
        /// The screen of the first frame.
        /// </summary>
        public Screen FirstScreen { get; private set; }

        public bool Exited { get { return !thread.IsAlive; } }

        #endregion

        GameHost(Game1 game, Thread thread) : base(game)
        {
            Game1 = game;
            this.thread = thread;
            game.Components.Add(this);
        }

        /// <summary>
        /// The running game; a new one is started when there is none or it has exited.
        /// </summary>
        public static GameHost Current
        {
            get
            {
                if (current == null || current.Exited)
                    StartNew();
                return current;
            }
        }

        /// <summary>
        /// Ends the running game, if any, and starts a new one. The game is created and run on
        /// its own thread, which owns its window and GL context.
        /// </summary>
        public static GameHost StartNew()
        {
            if (current != null && !current.Exited)
            {
                current.Run(() => current.Game1.Exit());
                current.thread.Join();
            }
            ManualResetEventSlim created = new ManualResetEventSlim();
            Thread thread = null;
            thread = new Thread(() =>
            {
                using (Game1 game = new Game1())
                {
                    current = new GameHost(game, thread);
                    created.Set();
                    game.Run();
                }
            });
            thread.Start();
            created.Wait();
            return current;
        }

        #region Frames

        public override void Update(GameTime gameTime)
        {
            if (FirstScreen == null)
                FirstScreen = ScreenManager.CurrentScreen;
            frames++;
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
                Assert.False(Exited, "the game has exited");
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
        /// Waits until the condition, checked on the game thread once a frame, holds; returns the
        /// frames it took.
        /// </summary>
        public int WaitFor(Func<bool> condition, int maxFrames)
        {
            int start = Run(() => frames);
            int now = start;
            while (!Run(condition))
            {
                now = Run(() => frames);
                Assert.True(now - start < maxFrames, "condition not met in " + maxFrames + " frames");
            }
            return Run(() => frames) - start;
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

        #endregion
    }
}
