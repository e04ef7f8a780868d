/*
 * Adds overlay images to the classic reel unit as each column's result symbols are placed. These
 * are mystery symbols over revealed positions, half-size envelope symbols in a corner of their
 * cells and, in free spins, a rotation on cells whose symbol ItemID is 3.
 * DoSomeThingWithResultSymbols drives this for the column in current_column. For column 2, when
 * IsFullItemInColumn(2, n) holds for n of 3, 4 or 5, CreateWildInColumn fills itemImages and
 * randomList, and the OnStop coroutine tweens those cells once the reel stops. Mystery and
 * envelope overlays stay in mysterys and envelopItemImageList until destroyed or rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalviVan.fudaole;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalviVan.fudaole
{
    public class FuDaoLeRotationUnit : ClassicRotationUnit
    {
        /// <summary>
        /// Envelope overlays for the current column only: each DoSomeThingWithResultSymbols call
        /// destroys the previous images and rebuilds the list.
        /// </summary>
        public List<ItemImage> envelopItemImageList = new List<ItemImage>();
        /// <summary>
        /// Cells of column 2 below row 0, gathered by CreateWildInColumn; MoveItem drops the last
        /// entry after each tween pass.
        /// </summary>
        private List<ItemImage> itemImages = new List<ItemImage>();
        /// <summary>
        /// Placeholder images with random symbols created behind column 2's cells; cleared only in
        /// OnStarted.
        /// </summary>
        private List<ItemImage> randomList = new List<ItemImage>();


        /// <summary>
        /// Null until the first CreateMystery call, which replaces it with a new list each time.
        /// </summary>
        private List<ItemImage> mysterys;
        /// <summary>
        /// Vertical distance between the row 1 and row 2 cells of column 2, measured in
        /// CreateWildInColumn.
        /// </summary>
        private float MoveHeight;

        protected override void OnStarted()
        {
            base.OnStarted();
            // Both lists are emptied at spin start so no cell references from the previous spin
            // reach OnStop or MoveItem.
            randomList.Clear();
            itemImages.Clear();
        }


        protected override bool IsSpecialItem(int itemId)
        {
            return base.IsSpecialItem(itemId);
        }

        protected override void DoSomeThingWithResultSymbols(SpinResult spinResult, List<ItemImage> symbolList)
        {
            // The cast throws InvalidCastException if the result was not built as a
            // FuDaoLeSpinResult.
            FuDaoLeSpinResult fudaoleSpinResult = (FuDaoLeSpinResult) spinResult;
            if (current_column == 2)
            {
                // Column 2 is prepared before the overlays are added, so the placeholders are
                // created from the cells' original positions.
                CreateWildInColumn(spinResult);
            }

            CreateMystery(fudaoleSpinResult, symbolList);
            // The previous column's envelope GameObjects are destroyed first; clearing the list
            // alone would leave them in the scene.
            foreach (var itemImage in envelopItemImageList)
            {
                if (itemImage.Image != null)
                {
                    Destroy(itemImage.Image.gameObject);
                }
            }

            envelopItemImageList.Clear();
            InitEnvelopeItemImage(fudaoleSpinResult);
            ReplaceTheFu(fudaoleSpinResult, symbolList);
        }
        /// <summary>
        /// Runs only during free spins and sets a new local rotation on each cell image whose
        /// symbol ItemID is 3, adding 180 to the z value taken from the current rotation.
        /// </summary>
        private void ReplaceTheFu(FuDaoLeSpinResult result,List<ItemImage> symbolList)
        {
            if(!ThemeSession.Instance._IsFreeSpin) return;
            for (var i = 0; i < symbolList.Count; i++)
            {
                if (symbolList[i].Item.symbol.ItemID == 3)
                {
                    var itemInfo = symbolList[i].Image.transform;
                    itemInfo.localRotation = Quaternion.Euler(new Vector3(itemInfo.localRotation.x,itemInfo.localRotation.y,itemInfo.localRotation.z + 180));
                }
            }
        }
        /// <summary>
        /// For every mystery position in the current column, places an image of symbol 2 on the
        /// cell at that row. The image is centred at scale 1 and made the last child so it draws on
        /// top, and it is recorded with its column and row. symbolList is indexed by row here.
        /// </summary>
        private void CreateMystery(FuDaoLeSpinResult result, List<ItemImage> symbolList)
        {
            var position_symbol_id_list = FindMysteryInColumn(result, current_column);

            mysterys = new List<ItemImage>();
            foreach (var symbolItemInfo in position_symbol_id_list)
            {
                var symbol = SlotsResourcesLoader.GetSymbol(2);
                var item = new Item(symbol);

                var itemImage = Instantiate(SlotsPrefabs.image, symbolList[symbolItemInfo.Row].Image.transform);
                itemImage.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
                itemImage.SetNativeSize();
                itemImage.transform.localPosition = Vector3.zero;
                itemImage.transform.localScale = new Vector3(1, 1, 1);
                itemImage.name = "_item_" + symbolItemInfo.Row;
                itemImage.transform.SetAsLastSibling();
                mysterys.Add(new ItemImage(item, itemImage, symbolItemInfo.Column, symbolItemInfo.Row));
            }
        }

        /// <summary>
        /// Destroys each overlay's GameObject and empties the list, keeping the same list object so
        /// holders of it see it empty.
        /// </summary>
        public void DestroyItemImageMystery()
        {
            foreach (var mystery in mysterys)
            {
                if (mystery.Image != null)
                {
                    Destroy(mystery.Image.gameObject);
                }
            }

            mysterys.Clear();
        }

        /// <summary>
        /// Filters mystery_reveals keys by column in dictionary order; for keys (2,1), (3,0), (2,2)
        /// and column 2 the result is [(2,1), (2,2)].
        /// </summary>
        private List<Position> FindMysteryInColumn(FuDaoLeSpinResult result, int column)
        {
            if (result == null || result.mystery_reveal_count < 0) return null;
            List<Position> ret = new List<Position>();
            var positionList = result.mystery_reveals;
            foreach (var position in positionList.Keys)
            {
                if (position.Column == column)
                {
                    ret.Add(position);
                }
            }

            return ret;
        }


        /// <summary>
        /// Same filter as FindMysteryInColumn, applied to envelope_features and guarded by
        /// red_envelope_count.
        /// </summary>
        private List<Position> FindEnvelopeInColumn(FuDaoLeSpinResult result, int column)
        {
            if (result.red_envelope_count < 0) return null;
            List<Position> ret = new List<Position>();
            var positionList = result.envelope_features;
            foreach (var position in positionList.Keys)
            {
                if (position.Column == column)
                {
                    ret.Add(position);
                }
            }

            return ret;
        }

        protected void InitEnvelopeItemImage(FuDaoLeSpinResult spinResult)
        {
            // Envelope positions outside current_column are skipped, so each call only adds
            // overlays for the column being placed.
            foreach (var position in spinResult.envelope_features.Keys)
            {
                if (position.Column == current_column)
                {
                    Debug.Log("当前列为：" + position.Column);
                    var itemImage = GetItemImage(position.Row);
                    var image = Instantiate(SlotsPrefabs.image, itemImage.Image.transform);
                    image.gameObject.transform.SetAsLastSibling();
                    Debug.Log("当前的item为：" + spinResult.envelope_features[position]);
                    // The symbol ID comes from the value stored for this position in
                    // envelope_features.
                    var symbol = SlotsResourcesLoader.GetSymbol(spinResult.envelope_features[position]);
                    // If no symbol is found the image keeps the prefab's sprite and default
                    // transform but is still recorded, with an Item built from null.
                    if (symbol != null)
                    {
                        image.sprite = SlotsResourcesLoader.GetSymbolSprite(symbol.ItemID);
                        image.SetNativeSize();
                        // Offset (70, -70) at half scale puts the envelope in the lower-right area
                        // of the cell rather than over its centre.
                        image.transform.localPosition = new Vector3(70, -70, 0);
                        image.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        image.transform.SetAsLastSibling();
                    }

                    var item = new Item(symbol);
                    var itemImageEnvelop =
                        new ItemImage(item, image, position.Column, position.Row);
                    envelopItemImageList.Add(itemImageEnvelop);
                }
            }
        }

        /// <summary>
        /// Returns the live list, which is null before CreateMystery has run.
        /// </summary>
        public List<ItemImage> GetItemImageMyster()
        {
            return mysterys;
        }

        /// <summary>
        /// Returns the first envelope overlay on the given row, or null; only the current column's
        /// overlays are in the list.
        /// </summary>
        public ItemImage GetItemImageEnvelop(int row)
        {
            foreach (var itemImageEnvelop in envelopItemImageList)
            {
                if (itemImageEnvelop.Row == row)
                {
                    return itemImageEnvelop;
                }
            }

            return null;
        }

        protected override void OnStoped(SpinResult result)
        {
            // StartCoroutine runs OnStop up to its first yield at once, so the tweens are started
            // before base.OnStoped runs.
            StartCoroutine(OnStop(result));
            base.OnStoped(result);
        }


        protected IEnumerator OnStop(SpinResult result)
        {
            // Repeats the condition from CreateWildInColumn, so the tweens only run when
            // randomList and itemImages were prepared for this spin.
            if (result.IsFullItemInColumn(2, 3) ||
                result.IsFullItemInColumn(2, 4) ||
                result.IsFullItemInColumn(2, 5))
            {
                if (itemImages != null)
                {
                    for (int i = 0; i < randomList.Count; i++)
                    {
                        MoveItem(i);
                    }
                }
            }

            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// Tweens every remaining cell over 0.5 s, after a 0.2 s delay, to the local y of
        /// randomList[1 - i], then drops the last cell. With three rows, pass 0 sends rows 1 and 2
        /// to randomList[1]'s height and drops row 2. Pass 1 sends row 1 to randomList[0]'s height.
        /// </summary>
        private void MoveItem(int i)
        {
            Debug.Log("itemImage    i:" + i);
            foreach (var temp in itemImages)
            {
                Debug.Log("temp    name:" + temp.Image.name);
                iTween.MoveTo(temp.Image.gameObject,
                    iTween.Hash("time", 0.5f, "y", randomList[1 - i].Image.transform.localPosition.y, "delay", 0.2f,
                        "isLocal", true));
            }

            itemImages.RemoveAt(itemImages.Count - 1);
            Debug.Log("itemImages    count:" + itemImages.Count);
        }

        /// <summary>
        /// Builds the placeholders that the stop-time tween reveals, using the cells of column 2.
        /// </summary>
        private void CreateWildInColumn(SpinResult result)
        {
            Debug.Log("对整列的wild进行操作");
            itemImages.Clear();
            if (result.IsFullItemInColumn(2, 3) || result.IsFullItemInColumn(2, 4) || result.IsFullItemInColumn(2, 5))
            {
                Debug.Log("拥有一整列的wild");
                for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Rows; i++)
                {
                    itemImages.Add(GetItemImage(i));
                }

                // Row 0 is dropped so only rows 1 and above get placeholders; with three rows
                // itemImages ends as rows 1 and 2.
                itemImages.RemoveAt(0);
                MoveHeight = itemImages[0].Image.transform.localPosition.y -
                             itemImages[1].Image.transform.localPosition.y;
                Debug.Log("itemImages长度：" + itemImages.Count);
                for (int i = 0; i < itemImages.Count; i++)
                {
                    var lastItemImage = GetItemImage(0);
                    // Unity's integer Random.Range excludes its upper bound, so the symbol ID is 7
                    // to 12.
                    var symbol = SlotsResourcesLoader.GetSymbol(UnityEngine.Random.Range(7, 13));
                    var item = new Item(symbol);
                    var itemImage = Instantiate(SlotsPrefabs.image, itemImages[i].Image.transform.parent);
                    itemImage.sprite = SlotsResourcesLoader.GetSymbolSprite(item.symbol.ItemID);
                    itemImage.SetNativeSize();
                    itemImage.transform.localPosition = itemImages[i].Image.transform.localPosition;
                    itemImage.name = "_item_" + itemImages[i].Row;
                    // First sibling under the cell's parent, so the placeholder draws beneath the
                    // real cells.
                    itemImage.transform.SetAsFirstSibling();
                    randomList.Add(new ItemImage(item, itemImage, 2, i));
                    // The real cell is moved onto row 0's position, leaving the placeholder
                    // visible where the cell was until OnStop tweens the cells back down.
                    itemImages[i].Image.transform.localPosition = lastItemImage.Image.transform.localPosition;
                }
            }
        }
    }
}
