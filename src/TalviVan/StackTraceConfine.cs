using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    /// <summary>
    /// Limits the exceptions reported to the log server, from game_config "exception_handle"
    /// {"switch": 1 on / 0 off, "max_count": reports a session}: each message once, at most max_count.
    /// </summary>
    public static class StackTraceConfine
    {
        private static bool isOpen = true;
        private static int maxCount = 10;
        private static readonly HashSet<string> reported = new HashSet<string>();

        public static void BuildStackTraceConfine(JsonData data)
        {
            isOpen = JsonUtil.GetInt(data, "switch", 1) == 1;
            maxCount = JsonUtil.GetInt(data, "max_count", 10);
        }

        /// <summary>
        /// Whether this exception may be reported; true counts it as reported.
        /// </summary>
        public static bool Allow(string condition)
        {
            lock (reported)
            {
                if (!isOpen || reported.Count >= maxCount || reported.Contains(condition))
                {
                    return false;
                }
                reported.Add(condition);
                return true;
            }
        }
    }
}
