/*
 * Keeps wild symbols on screen between spins. GetFixedItems picks the positions to keep and stores
 * isFree: IDs 1, 12, 13, 14 and 16 in free spins, only ID 1 otherwise. FixItems then hides each
 * original, makes a copy on the TopViewPort under view_1 and records its target in wildList, which
 * the logic controllers read at the next spin start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsPlayBarUIController : PlayBarUIController
    {
        /// <summary>
        /// Set by GetFixedItems and read by FixItems, so FixItems uses the mode of the latest
        /// GetFixedItems call.
        /// </summary>
        private bool isFree;
        public Dictionary<ItemImage, Vector3> wildList = new Dictionary<ItemImage, Vector3>();
        protected override void FixItems(List<Position> itemListPos)
        {
            base.FixItems(itemListPos);
            var view = GameObject.FindObjectOfType<TopViewPort>();
            view.DestroyFixedItemImages();
            wildList.Clear();
            foreach (Position pos in itemListPos)
            {
                // Column 0 has no column to its left to move to, so it is not copied.
                if (pos.Column == 0)
                {
                    continue;
                }
                ItemImage itemImage = RotationController.Instance.GetItemImage(pos);
                // Alpha 0 hides the original while the copy stands in for it.
                itemImage.Image.color = new Color(0, 0, 0, 0);
                // ID 14 is copied as an ID 16 symbol made through the column-based CreateSymbol
                // overload, with 1 as its second argument; other IDs are copied as they are.
                var newItem = itemImage.Item.symbol.ItemID == 14 ? view.CreateSymbol(itemImage.Column, 1, 16) : view.CreateSymbol(itemImage, itemImage.Item.symbol.ItemID);
                newItem.Image.name = "wild_" + pos.Column + "_" + pos.Row;
                newItem.Image.transform.SetParent(view_1);
                if (itemImage.Image.transform.childCount != 0)
                {
                    GameObject.Destroy(itemImage.Image.transform.GetChild(0).gameObject);
                }
                if (isFree)
                {
                    wildList.Add(newItem, GetTargetPosition(newItem, pos));
                }
                else
                {
                    wildList.Add(newItem, GetTargetPosition(pos));
                }
            }
        }

        /// <summary>
        /// Normal-game target: same row, one column left; a copy at (3, 2) moves to the cell at (2,
        /// 2).
        /// </summary>
        private Vector3 GetTargetPosition(Position itemPos)
        {
            var item = RotationController.Instance.GetItemImage(new Position(itemPos.Column - 1, itemPos.Row));
            return item.Image.transform.position;
        }

        /// <summary>
        /// Free-game target: ID 16 moves to row 0 of the column to the left if that cell also holds
        /// 16, else to row 1. For example, at (4, 2) with (3, 0) not 16, it goes to (3, 1). Other
        /// IDs keep their row.
        /// </summary>
        private Vector3 GetTargetPosition(ItemImage item, Position itemPos)
        {
            int row = itemPos.Row;
            if (item.Item.symbol.ItemID == 16)
            {
                var item2 = RotationController.Instance.GetItemImage(new Position(itemPos.Column - 1, 0));
                if (item2.Item.symbol.ItemID == 16)
                {
                    return item2.Image.transform.position;
                }
                else
                {
                    row = 1;
                }
            }
            var itemBack = RotationController.Instance.GetItemImage(new Position(itemPos.Column - 1, row));
            return itemBack.Image.transform.position;
        }

        protected override List<Position> GetFixedItems(SpinResult spinResult)
        {
            isFree = ThemeSession.Instance.IsFreeSpin();
            if (isFree)
            {
                List<int> itemIdList = new List<int>
                {
                    1, 12, 13, 14, 16
                };
                var positions = new List<Position>();
                foreach (var itemId in itemIdList)
                {
                    positions.AddRange(spinResult.FindItemPositions(itemId));
                }
                return positions;
            }
            else
            {
                int itemId = 1;
                return spinResult.FindItemPositions(itemId);
            }
        }

        void OnDestroy()
        {
            // The Jack_Free flag does not outlast this controller.
            PlayerPrefs.DeleteKey("Jack_Free");
        }
    }
}
