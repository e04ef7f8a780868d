/*
 * Decides scatter sounds and reel speed-up for this theme. A scatter, item 0, only counts when it
 * fills a whole column, and scatters don't need to be in adjacent columns.
 */
using PritaTra;

namespace TalviVan.gloriousliberty
{
    public class GloriousLibertyRotationUnitHelper : AnyScatterRotationUnitHelper
    {
        public GloriousLibertyRotationUnitHelper() : base()
        {
        }

        public virtual int CountScatter(SpinResult spinResult, int column)
        {
            if (spinResult.IsFullItemInColumn(column, 0))
            {
                return 1;
            }
            return 0;
        }

        public override string GetScatterSound(SpinResult spinResult, int column)
        {
            
            // A sound only plays when the landing column is itself full of scatters.
            if (!spinResult.IsFullItemInColumn(column, 0))
            {
                return null;
            }

            int count = 0;
            for (int i = 0; i <= column; i++)
            {
                if (CountScatter(spinResult, i) > 0)
                {
                    count++;
                }
            }
            // num is the best count still possible: the full-scatter columns so far plus every
            // column not yet landed. With 5 columns, landing column 1 with columns 0 and 1 full
            // gives 2 + 3 = 5, which is at least 3, so the sound is "scatter_2". In free spins one
            // less is counted, because column 4 is filled differently there.
            int num = count + (ThemeConfigPool.GetCurrentConfig().Columns - column - 1);
            if ( ThemeSession.Instance.IsFreeSpin() )
            {
                num--;
            }
            if (num >= GetLeastCount())
            {
                return "scatter_" + count.ToString();
            }
            return null;
        }


        protected override int GetLeastCount()
        {
            return 3;
        }

        public override bool IsAdjacent()
        {
            return false;
        }

        public override bool IsScatter(int itemId)
        {
            return 0 == itemId;
        }

        public override bool IsSpeedUp(SpinResult result, int column)
        {
            // In free spins column 4 never speeds up, matching the rotation unit that fills that
            // column there.
            if (ThemeSession.Instance.IsFreeSpin() && column == 4)
            {
                return false;
            }
            return base.IsSpeedUp(result, column);
        }

        protected virtual bool IsColumnNeverSpeedUp(SpinResult result, int column)
        {
            return false;
        }
    }
}
