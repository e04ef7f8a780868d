using System;

namespace PritaTra
{
    /// <summary>
    /// Wall-clock time for the network timeouts, the reels' timing and the bonuses' countdowns.
    /// </summary>
    public static class TimeUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since the Unix epoch, with the fraction.
        /// </summary>
        public static double GetCurrentSeconds()
        {
            return (DateTime.UtcNow - Epoch).TotalSeconds;
        }

        /// <summary>
        /// Whole seconds since the Unix epoch.
        /// </summary>
        public static long GetCurrentTimeUnix()
        {
            return (long)GetCurrentSeconds();
        }

        /// <summary>
        /// Milliseconds since the Unix epoch.
        /// </summary>
        public static double GetMilliSeconds()
        {
            return (DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        /// <summary>
        /// Seconds passed since a time taken with GetMilliSeconds.
        /// </summary>
        public static double GetTimePassSeconds(double startMilliSeconds)
        {
            return (GetMilliSeconds() - startMilliSeconds) / 1000;
        }
    }
}
