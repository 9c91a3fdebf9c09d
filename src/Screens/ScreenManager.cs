using System;

namespace ELSAVEL.Screens
{
    /// <summary>
    /// Runs one screen at a time: creates it from its full type name, calls its Activity every
    /// frame and swaps it for the screen it asks to move to.
    /// </summary>
    public static class ScreenManager
    {
        #region Fields

        static bool firstTimeCalled;

        #endregion
        #region Properties

        public static Screen CurrentScreen { get; private set; }

        #endregion
        #region Public methods

        /// <summary>
        /// Creates the screen named by its full type name and makes it the current one.
        /// </summary>
        /// <param name="strScreenFullName">Full name of the screen type (i.e. "ELSAVEL.Screens.ScrLoad")</param>
        public static void Start(string strScreenFullName)
        {
            CurrentScreen = (Screen)Activator.CreateInstance(typeof(ScreenManager).Assembly.GetType(strScreenFullName, true));
            CurrentScreen.Initialize(true);
            firstTimeCalled = true;
        }

        /// <summary>
        /// Runs the current screen for one frame, then destroys it and starts the next one if it
        /// asked to move.
        /// </summary>
        public static void Activity()
        {
            CurrentScreen.Activity(firstTimeCalled);
            firstTimeCalled = false;

            string nextScreen = CurrentScreen.NextScreen;
            if (nextScreen != null)
            {
                CurrentScreen.Destroy();
                CurrentScreen.Dispose();
                Start(nextScreen);
            }
        }

        #endregion
    }
}
