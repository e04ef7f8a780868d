/*
 * Answers the jackpot-info interface with fixed values for this theme: the constructor ignores the
 * JSON it is given and each of the four tier getters returns 0.
 */
using LitJson;
using TalviVan;
using UnityEngine;

namespace TalviVan.finegold
{
    public class FineGoldJackpotInfo : IJackpotInfo
    {      

        public FineGoldJackpotInfo(JsonData data)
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
