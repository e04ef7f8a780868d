/*
 * Returns the mystery item images of the first rotation unit, cast to FuDaoLeRotationUnit, or null
 * when there are no units.
 */
using EvleRio;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan.fudaole
{
    public class FuDaoLeRotationGroup : RotationGroup
    {

        public List<ItemImage> GetItemImageMystery()
        {
            foreach (RotationUnit item in RotationUnits)
            {                
                FuDaoLeRotationUnit unit = (FuDaoLeRotationUnit)item;
                return unit.GetItemImageMyster();
            }
            return null;

        }
    }
}
