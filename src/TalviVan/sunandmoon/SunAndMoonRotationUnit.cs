/*
 * Reel column unit for sun and moon. When results land, it places a bonus overlay (symbol 2) on
 * top of each bonus position in its column and keeps those overlays in a list. The list can be
 * read through GetItemImagePyramid and destroyed through DestroyItemImagePyramid. The special
 * feature player reaches overlays through rotation controller methods of the same names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.sunandmoon
{
    /// <summary>
    /// 转轮单体
    /// </summary>
    public class SunAndMoonRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// Rebuilt from empty each time this reel's results arrive, and null before the first time.
        /// </summary>
        private List<ItemImage> pyramid;

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            // The cast throws unless the result is a SunAndMoonSpinResult.
            CreateBonus((SunAndMoonSpinResult)spinResult, symbolList);
        }

        //获得列上Bonus元素
        private List<Position> FindPyramidInColumn(SunAndMoonSpinResult result, int column)
        {
            if (result.bonus_positions.Count < 0)
            {
                return null;
            }
            // In each entry, index 0 holds the column and is compared with the requested column;
            // index 1 supplies the other coordinate.
            List<int[]> pyramidPosition = result.bonus_positions;
            List<Position> positions = new List<Position>();
            for (int i = 0; i < pyramidPosition.Count; i++)
            {
                if (pyramidPosition[i][0] == column)
                {
                    positions.Add(new Position(pyramidPosition[i][0], pyramidPosition[i][1]));
                }
            }

            return positions;
        }

        //创建Bonus元素并播放
        private void CreateBonus(SunAndMoonSpinResult result, List<ItemImage> symbolList)
        {
            // Example: bonus entries [0, 1], [2, 0] and [0, 2] give column 0 two overlays and
            // column 2 one.
            List<Position> positions = FindPyramidInColumn(result, current_column);
            pyramid = new List<ItemImage>();
            for (int i = 0; i < positions.Count; i++)
            {
                var symbol = SlotsResourcesLoader.GetSymbol(2);
                    var item = new Item(symbol);

                // The overlay is parented to the symbol image at that row, centred at scale 1 and
                // made last sibling so it draws on top; the row must be a valid index into
                // symbolList.
                var image = Instantiate(SlotsPrefabs.image, symbolList[positions[i].Row].Image.transform);
                image.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
                image.SetNativeSize();
                image.transform.localPosition = Vector3.zero;
                image.transform.localScale = new Vector3(1, 1, 1);
                image.name = "_item_" + positions[i].Row;
                image.transform.SetAsLastSibling();
                pyramid.Add(new ItemImage(item, image, current_column, positions[i].Row));
            }
        }

        /// <summary>
        /// 中Bonus动画的时候销毁ItemImage和Image
        /// </summary>
        public void DestroyItemImagePyramid()
        {
            // Destroys only the overlay game objects, then empties the list so a second call does
            // nothing.
            foreach (var temp in pyramid)
            {
                //销毁image
                if (temp.Image != null)
                {
                    Destroy(temp.Image.gameObject);
                }
            }
            pyramid.Clear();
        }
        /// <summary>
        /// Returns the live list rather than a copy, so a later stop or destroy changes what the
        /// caller holds.
        /// </summary>
        public List<ItemImage> GetItemImagePyramid()
        {
            return pyramid;
        }
    }

}
