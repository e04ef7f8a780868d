/*
 * Satisfies IJackpotInfo without reading the JSON it is given. Each of its four getters returns
 * zero whatever data was passed in.
 */
namespace TalviVan.beyondoasis
{
    using LitJson;

    public class BeyondOasisJackpotInfo : IJackpotInfo
    {
        public BeyondOasisJackpotInfo(JsonData data)
        {
        }

        public long GetGrandValue()
        {
            return 0L;
        }

        public long GetMajorValue()
        {
            return 0L;
        }

        public long GetMiniValue()
        {
            return 0L;
        }

        public long GetMinorValue()
        {
            return 0L;
        }
    }
}
