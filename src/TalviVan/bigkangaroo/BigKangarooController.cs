/*
 * At Awake, rewrites each session free spin that has not been started yet, meaning its count
 * equals its remaining spins and is above zero. Its count and remaining spins become zero and
 * ChooseFreeSpin becomes 1. Its extra data is replaced with only wild_wins and the original count,
 * stored as free_count.
 */
using UnityEngine;
using PritaTra;
using LitJson;

namespace TalviVan.bigkangaroo
{
    public class BigKangarooController : ThemeController
    {
        protected override void Awake()
        {
            base.Awake();
            ResetFreeSpin();
        }
        private void ResetFreeSpin() {
            for (int i = 0; i < ThemeSession.Instance._FreeSpinInfo.FreeSpinList.Count; i++)
            {
                FreeSpin free = ThemeSession.Instance._FreeSpinInfo.FreeSpinList[i];
                if (free.FreeSpinCount == free.FreeSpinLeft && free.FreeSpinCount > 0)
                {
                    int FreeSpinCount = free.FreeSpinCount;
                    // wild_wins is read before FreeSpinExtraData is replaced, since the new
                    // JsonData keeps only that value and free_count.
                    int wild_wins = JsonUtil.GetInt(free.FreeSpinExtraData, "wild_wins");
                    free.FreeSpinCount = 0;
                    free.ChooseFreeSpin = 1;
                    free.FreeSpinLeft = 0;
                    var data = new JsonData();
                    data["wild_wins"] = wild_wins;
                    data["free_count"] = FreeSpinCount;
                    free.FreeSpinExtraData = data;
                }
                // Every entry is written back into the list, whether it was changed or not.
                ThemeSession.Instance._FreeSpinInfo.FreeSpinList[i] = free;
            }
        }

    }
}
