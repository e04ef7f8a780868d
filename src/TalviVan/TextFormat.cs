namespace TalviVan
{
    /// <summary>
    /// Writes large coin amounts short: 12,500,000 as "12.5M".
    /// </summary>
    public static class TextFormat
    {
        private static readonly long[] Units = { 1000000000000L, 1000000000L, 1000000L, 1000L };
        private static readonly string[] ShortNames = { "T", "B", "M", "K" };
        private static readonly string[] LongNames = { " Trillion", " Billion", " Million", " Thousand" };

        /// <summary>
        /// longUnitName writes "Million" for "M"; decimals is the most digits after the point; a value
        /// under minValue is written in full.
        /// </summary>
        public static string Format(long value, bool longUnitName, int decimals, long minValue)
        {
            for (int i = 0; i < Units.Length; i++)
            {
                if (value >= Units[i] && value >= minValue)
                {
                    string number = ((double)value / Units[i]).ToString("0." + new string('#', decimals));
                    return number + (longUnitName ? LongNames[i] : ShortNames[i]);
                }
            }
            return string.Format("{0:0,0}", value);
        }
    }
}
