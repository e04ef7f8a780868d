/*
 * Implements IJackpotInfo for this theme. The constructor reads nothing from its JSON argument,
 * and each of the four getters returns 0.
 */
using LitJson;

namespace TalviVan.moreheart
{
    public class MoreHeartJackpotInfo : IJackpotInfo
    {
        public MoreHeartJackpotInfo(JsonData Info)
        {
        }

        public long GetGrandValue()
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

        public long GetMajorValue()
        {
            return 0;
        }
    }
}
