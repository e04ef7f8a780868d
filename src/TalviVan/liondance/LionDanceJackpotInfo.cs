/*
 * Jackpot info for this theme that reports 0 for every tier; the JSON passed to the constructor is
 * not read.
 */
using LitJson;

namespace TalviVan.liondance
{
    public class LionDanceJackpotInfo : IJackpotInfo
    {
        public LionDanceJackpotInfo(JsonData data)
        {
       
        }

        public long GetGrandValue()
        {
            return 0;
        }

        public long GetMajorValue()
        {
            return 0;
        }

        public long GetMiniValue()
        {
            return 0;
        }

        public long GetMinorValue()
        {
            return 0;
        }
    }
}
