/*
 * Fills spinning reels during free spins with CreatSymbolGroupHighProbability(panel, 1, 60).
 * Outside free spins it uses the base class's random group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.wolves
{
    public class WolvesRotationUnit : ClassicRotationUnit
    {
        protected override List<ItemImage> CreateRandomSymbolGroup(GameObject panel)
        {
            List<Item> list = SpinResultBuilder.RandomColumn(current_column, rows);

            if (ThemeSession.Instance.IsFreeSpin())
            {
                return CreatSymbolGroupHighProbability(panel, 1, 60);
            }
            else
            {
                return base.CreateRandomSymbolGroup(panel);
            }
        }
    }
}
