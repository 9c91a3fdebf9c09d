// Stand-in for FlatRedBall: the members this game calls, written from its callers.
namespace FlatRedBall
{
    public static class TimeManager
    {
        /// <summary>
        /// Seconds since the last frame, set by FlatRedBallServices.Update.
        /// </summary>
        public static float SecondDifference { get; internal set; }
    }
}
