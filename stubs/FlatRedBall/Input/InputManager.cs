// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FlatRedBall.Input
{
    /// <summary>
    /// The keyboard as read from MonoGame: a key is pushed on the frame it goes down and released
    /// on the frame it comes up.
    /// </summary>
    public class Keyboard
    {
        KeyboardState current;
        KeyboardState last;

        public bool KeyPushed(Keys key)
        {
            return current.IsKeyDown(key) && last.IsKeyUp(key);
        }

        public bool KeyReleased(Keys key)
        {
            return current.IsKeyUp(key) && last.IsKeyDown(key);
        }

        internal void Update(KeyboardState state)
        {
            last = current;
            current = state;
        }
    }

    /// <summary>
    /// One Xbox 360 pad as read from MonoGame's GamePad, pushed and released as the keyboard.
    /// </summary>
    public class Xbox360GamePad
    {
        public enum Button
        {
            LeftShoulder,
            RightShoulder,
            Start,
            Back
        }

        static readonly Buttons[] buttons = { Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.Start, Buttons.Back };

        GamePadState current;
        GamePadState last;

        public bool ButtonPushed(Button button)
        {
            return current.IsButtonDown(buttons[(int)button]) && last.IsButtonUp(buttons[(int)button]);
        }

        public bool ButtonReleased(Button button)
        {
            return current.IsButtonUp(buttons[(int)button]) && last.IsButtonDown(buttons[(int)button]);
        }

        internal void Update(GamePadState state)
        {
            last = current;
            current = state;
        }
    }

    public static class InputManager
    {
        public static Keyboard Keyboard { get; private set; } = new Keyboard();
        public static Xbox360GamePad[] Xbox360GamePads { get; private set; } =
            { new Xbox360GamePad(), new Xbox360GamePad(), new Xbox360GamePad(), new Xbox360GamePad() };

        internal static void Update()
        {
            Keyboard.Update(Microsoft.Xna.Framework.Input.Keyboard.GetState());
            for (int i = 0; i < Xbox360GamePads.Length; i++)
                Xbox360GamePads[i].Update(GamePad.GetState((PlayerIndex)i));
        }
    }
}
