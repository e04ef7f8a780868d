/*
 * Win tiers with consecutive values 0 to 26, so ordered comparisons follow declaration order.
 */
namespace TalviVan
{
    public enum WinType : int
    {
        NOWIN = 0,
        SMALL_WIN_01 = 1,
        SMALL_WIN_02 = 2,
        SMALL_WIN_03 = 3,
        SMALL_WIN_04 = 4,
        SMALL_WIN_05 = 5,
        SMALL_WIN_06 = 6,
        SMALL_WIN_07 = 7,
        SMALL_WIN_08 = 8,
        SMALL_WIN_09 = 9,
        SMALL_WIN_10 = 10,
        /// <summary>
        /// From here on, the number in each name no longer matches its value: SMALL_WIN_20 is 11
        /// and SMALL_WIN_60 is 20.
        /// </summary>
        SMALL_WIN_20 = 11,
        SMALL_WIN_30 = 12,
        SMALL_WIN_40 = 13,
        SMALL_WIN_45 = 14,
        SMALL_WIN_50 = 15,
        SMALL_WIN_52 = 16,
        SMALL_WIN_54 = 17,
        SMALL_WIN_56 = 18,
        SMALL_WIN_58 = 19,
        SMALL_WIN_60 = 20,
        /// <summary>
        /// BIG_WIN_80 is 21, so a cast from an int to WinType must use these values, not the
        /// numbers in the names.
        /// </summary>
        BIG_WIN_80 = 21,
        BIG_WIN_100 = 22,
        BIG_WIN_150 = 23,
        BIG_WIN_200 = 24,
        MEGA_WIN = 25,
        HUGE_WIN = 26
    }
}
