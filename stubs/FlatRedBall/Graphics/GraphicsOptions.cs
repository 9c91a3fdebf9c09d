// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using Microsoft.Xna.Framework;

namespace FlatRedBall.Graphics
{
    /// <summary>
    /// Display settings. While device resets are suspended changes are only kept; they are applied
    /// to the graphics device manager once it is known and resets are resumed.
    /// </summary>
    public class GraphicsOptions
    {
        #region Fields

        bool resetSuspended;
        int width;
        int height;
        bool fullScreen;
        GraphicsDeviceManager graphicsDeviceManager;

        #endregion

        public Color BackgroundColor { get; set; } = Color.Black;

        public void SuspendDeviceReset()
        {
            resetSuspended = true;
        }

        public void ResumeDeviceReset()
        {
            resetSuspended = false;
            Apply();
        }

        public void SetFullScreen(int resolutionWidth, int resolutionHeight)
        {
            width = resolutionWidth;
            height = resolutionHeight;
            fullScreen = true;
            Apply();
        }

        internal void Initialize(GraphicsDeviceManager manager)
        {
            graphicsDeviceManager = manager;
            Apply();
        }

        void Apply()
        {
            if (resetSuspended || graphicsDeviceManager == null || width == 0)
                return;
            graphicsDeviceManager.PreferredBackBufferWidth = width;
            graphicsDeviceManager.PreferredBackBufferHeight = height;
            graphicsDeviceManager.IsFullScreen = fullScreen;
            graphicsDeviceManager.ApplyChanges();
        }
    }
}
