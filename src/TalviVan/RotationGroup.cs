/*
 * Groups a set of rotation units (reels), passes spin, stop, mode and reset commands to each unit,
 * and gathers item images from them. It keeps a list of unit IDs that have stopped in the current
 * spin and calls current_controller.OnColumnStoped(group_id) once that list is as long as
 * RotationUnits. StartRotation must run before OnUnitStoped, because it creates that list. Units
 * whose IDs are in ThemeSession.Instance.FixedUnitID are never started and count as stopped at
 * once. A single flag lets only one stop or land sound play per spin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class RotationGroup
    {
        /// <summary>
        /// Several members read RotationUnits[0] without a check, so those members need at least
        /// one unit here.
        /// </summary>
        public List<RotationUnit> RotationUnits = new List<RotationUnit>();

        public List<GameObject> movementObjets;

        /// <summary>
        /// Shared by PlayStopSound and PlayLandSound: whichever runs first in a spin plays its
        /// sound and clears the flag, so the other is skipped until StartRotation sets it again.
        /// </summary>
        private bool playStopSound = true;

        public int group_id;

        /// <summary>
        /// Null until the first StartRotation call.
        /// </summary>
        private List<int> stopedUnitList;

        /// <summary>
        /// Called with group_id once every unit in the group has stopped.
        /// </summary>
        public RotationController current_controller;
        

        public RotationGroup()
        {
        }

        void Init()
        {
        }
        

        public void StartRotation(float startTime)
        {
            OnStarted();
            playStopSound = true;
            // A new list each spin, so IDs from the previous spin do not count toward the total.
            stopedUnitList = new List<int>();
            foreach (var unit in RotationUnits)
            {
                if (ThemeSession.Instance.FixedUnitID.Contains(unit.GetUnitId()))
                {
                    stopedUnitList.Add(unit.GetUnitId());
                    continue;
                }

                unit.StartRotation(startTime);
            }

            // Covers a group whose units are all fixed: with 3 units and 3 fixed IDs the count is
            // 3 == 3, so the controller hears at once, since no unit will report a stop.
            if (stopedUnitList.Count == RotationUnits.Count)
            {
                current_controller.OnColumnStoped(group_id);
            }
        }

        /// <summary>
        /// Subclass hook that runs before the flag reset and before any unit starts.
        /// </summary>
        protected virtual void OnStarted()
        {
        }

        public void NormalStopWithResult(SpinResult result, double leftTime)
        {
            foreach (var unit in RotationUnits)
            {
                unit.NormalStopWithResult(result, leftTime);
            }
        }

        public void FastStopWithResult(SpinResult result, float leftTime)
        {
            foreach (var unit in RotationUnits)
            {
                // Only units still moving get a fast stop; stopped, bouncing-back and idle units
                // are left alone.
                if (unit.rotationRules.rotationState == RotationState.STOPED || unit.rotationRules.rotationState == RotationState.BACK ||
                    unit.rotationRules.rotationState == RotationState.IDLE)
                {
                    continue;
                }

                unit.FastStopWithResult(result, leftTime);
            }
        }

        /// <summary>
        /// Each report adds one entry and the check needs an exact count match, so the controller
        /// is told on the report that makes the count equal RotationUnits.Count.
        /// </summary>
        public void OnUnitStoped(int unitID)
        {
            stopedUnitList.Add(unitID);
            if (stopedUnitList.Count == RotationUnits.Count)
            {
                current_controller.OnColumnStoped(group_id);
            }
        }

        public void SetSpinMode(SpinMode mode)
        {
            foreach (var unit in RotationUnits)
            {
                unit.SetSpinMode(mode);
            }
        }

        public void OnSpinExit()
        {
            foreach (var unit in RotationUnits)
            {
                unit.OnSpinExit();
            }
        }

        public RotationState GetRotationState()
        {
            // The first unit's state stands for the whole group.
            return RotationUnits[0].GetRotationState();
        }

        public ItemImage GetItemImage(int column, int row)
        {
            foreach (var unit in RotationUnits)
            {
                // Matches on GetColumn; if a matching unit has no image at that row, the search
                // goes on to later units.
                if (unit.GetColumn() != column)
                {
                    continue;
                }

                var itemImage = unit.GetItemImage(row);
                if (itemImage != null)
                {
                    return itemImage;
                }
            }

            return null;
        }
        public ItemImage GetMultiplierItemImage(int column, int row)
        {
            foreach (var unit in RotationUnits)
            {
                // Here the column is compared with the unit ID, and the first match's result is
                // returned even when it is null.
                if (unit.GetUnitId() == column)
                {
                    return unit.GetMultiplierItemImage( row);
                }
                
               
            }

            return null;
        }
        public List<ItemImage> FindItemImageList(int itemID)
        {
            var itemList = new List<ItemImage>();
            foreach (var unit in RotationUnits)
            {
                itemList.AddRange(unit.FindItemImageList(itemID));
            }

            return itemList;
        }

        public List<ItemImage> GetItemImageList(int column)
        {
            foreach (var unit in RotationUnits)
            {
                if (column != unit.GetUnitId())
                {
                    continue;
                }

                return unit.GetItemImageList();
            }

            // Returns an empty list, not null, when no unit ID matches.
            return new List<ItemImage>();
        }

        public RotationUnit GetRotationUnit(int unitID)
        {
            foreach (var unit in RotationUnits)
            {
                if (unit.GetUnitId() != unitID)
                {
                    continue;
                }

                return unit;
            }

            return null;
        }

        public void ResetResult(SpinResult result)
        {
            foreach (var unit in RotationUnits)
            {
                unit.ResetResult(result);
            }
        }

        public void ResetResult(List<List<Item>> itemList)
        {
            foreach (var unit in RotationUnits)
            {
                // itemList is indexed by each unit's column, so it needs an entry for every column
                // in the group.
                unit.ResetResult(itemList[unit.GetColumn()]);
            }
        }

        public List<ItemImage> GetItemImageList()
        {
            var itemImageList = new List<ItemImage>();
            foreach (var unit in RotationUnits)
            {
                itemImageList.AddRange(unit.GetItemImageList());
            }

            return itemImageList;
        }

        public bool GetIsSpeedUp()
        {
            if (RotationUnits.Count > 0)
            {
                return RotationUnits[0].rotationRules.IsSpeedUp;
            }

            return false;
        }

        public void PlayStopSound()
        {
            if (playStopSound)
            {
                playStopSound = false;
                // The sound uses the first unit's column and game object.
                SlotsSoundPlayer.Instance.PlayColumnStopSound(RotationUnits[0].GetColumn(), RotationUnits[0].gameObject);
            }
        }

        public void PlayLandSound(string SoundName)
        {
            if (playStopSound)
            {
                playStopSound = false;
                SlotsSoundPlayer.Instance.PlayLandSound(SoundName, RotationUnits[0].gameObject);
            }
        }

        public void ReDrawColOnSwitchNormalSpin()
        {
            foreach (var unit in RotationUnits)
            {
                unit.ReSetColOnSwitchNormalSpin();
            }
        }

        public void ReCreateSymbol()
        {
            foreach (var unit in RotationUnits)
            {
                unit.ReCreateSymbol();
            }
        }
    }
}
