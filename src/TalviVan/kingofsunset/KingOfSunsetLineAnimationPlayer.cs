using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetLineAnimationPlayer : LineAnimationPlayer
    {
        protected override List<IHitLine> AddAnyPositionHitLine(List<IHitLine> hitLines)
        {
            // Adds to a copy, as the result's own hit lines are passed in on every round; the sort
            // then puts all lines in CompareTo order.
            var addedHitLines = new List<IHitLine>(hitLines);
            List<int> ItemIdList = new List<int>();
            ItemIdList.Add(0);
            ItemIdList.Add(1);
            addedHitLines.AddRange(SpinResultUtil.GetAnyPositionHitLine(spinResult, ItemIdList));
            addedHitLines.Sort((IHitLine x, IHitLine y) =>
            {
                return x.CompareTo(y);
            });
            return addedHitLines;
        }
    }
}
