namespace PritaTra
{
    public static class Constants
    {
        /// <summary>
        /// Seconds a request waits for its reply before it gets the local code 100020; game_config "spin_time_out".
        /// </summary>
        public static int MESSAGE_TIMEOUT { get; private set; } = 25;

        /// <summary>
        /// Seconds after which a reply is logged as slow; game_config "slow_message_time".
        /// </summary>
        public static int MESSAGE_SLOW_TIME { get; private set; } = 2;

        public static void SetTimeOut(int seconds)
        {
            MESSAGE_TIMEOUT = seconds;
        }

        public static void SetSlowTime(int seconds)
        {
            MESSAGE_SLOW_TIME = seconds;
        }
    }
}
