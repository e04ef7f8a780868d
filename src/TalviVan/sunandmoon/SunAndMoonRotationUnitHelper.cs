/*
 * Adjacent-scatter reel helper for this theme in which both sun (ID 0) and moon (ID 1) count as
 * scatters, with a least count of 2.
 */
namespace TalviVan.sunandmoon
{
    /// <summary>
    /// 转轮单体帮助器
    /// </summary>
    public class SunAndMoonRotationUnitHelper : AdjacentScatterRotationUnitHelper
    {
        protected override int GetLeastCount()
        {
            return 2;
        }

        private int ITEM_SUN = 0;
        private int ITEM_MOON = 1;
        public override bool IsScatter(int itemId)
        {
            return itemId == ITEM_SUN || itemId == ITEM_MOON;
        }
    }
}
