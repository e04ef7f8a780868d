/*
 * Marks columns 1 and 3 as never speeding up and reports false for every other column.
 */
using TalviVan;
using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoRotationUnitHelper : AnyScatterRotationUnitHelper
    {
        public ZhaocaijinbaoRotationUnitHelper() : base() { }

        protected override bool IsColumnNeverSpeedUp(int column)
        {
            return column == 3 || column == 1;
        }

    }
}
