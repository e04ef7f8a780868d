/*
 * Marks, after a normal spin lands, each reel cell listed in pandaItemPositions with an overlay
 * image. It also rewrites the result's symbol at that cell to a new id. A cell in column c gets id
 * 101 + c, except column 4, which gets 102. CreateSymbol builds the overlay as a child of the
 * cell's image and names it by column so the normal UI controller can find it later. Free spins
 * and results without positions are left untouched, and any exception is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.weathofpanda
{
	public class WeathOfPandaRotationUnit: ClassicRotationUnit
	{	
        protected override void DoSomeThingWithResultSymbols (SpinResult spinResult, List<ItemImage> symbolList)
		{
			WeathOfPandaSpinResult weathOfPandaSpinResult =  (WeathOfPandaSpinResult)spinResult;
			// A placeholder that is always overwritten before it is read.
			Symbol tempSymbol = new Symbol (0, string.Empty, 0, string.Empty, string.Empty, 0, string.Empty, 0, 0, 0);
			try {
				if (!ThemeSession.Instance.IsFreeSpin ()) {
                    if (weathOfPandaSpinResult.pandaItemPositions.Count == 0)
                    {
						return;
					}                    
                    // For each position, the first item image with the same row and column is
                    // rewritten. The break stops the scan so a cell is never handled twice for one
                    // position.
                    for (int i = 0; i < weathOfPandaSpinResult.pandaItemPositions.Count; i++)
	                {
	                    foreach (ItemImage item in symbolList)
                        {
                            if (item.Row == weathOfPandaSpinResult.pandaItemPositions[i].Row && item.Column == weathOfPandaSpinResult.pandaItemPositions[i].Column)
                            {
                                // Column 4 reuses id 102, the same id column 1 gets. Other columns
                                // map directly; for example column 2 becomes 103.
                                if (item.Column == 4)
                                {
                                    CreateSymbol(item.Column, item.Row, 102, item);
                                    tempSymbol = weathOfPandaSpinResult.GetNewItemList(item.Column)[item.Row].symbol;
                                    // The replacement keeps the old symbol's image, rows,
                                    // animation names, z-index, sound and priority. It changes the
                                    // id and passes 0 for the last two arguments.
                                    weathOfPandaSpinResult.GetNewItemList(item.Column)[item.Row].symbol =
                                        new Symbol(102, tempSymbol.Image, tempSymbol.Rows, tempSymbol.AnimationName, tempSymbol.Appear_Animation, tempSymbol.Zindex, tempSymbol.SoundName, tempSymbol.Priority, 0, 0);
                                }
                                else
                                {
                                    CreateSymbol(item.Column, item.Row, 101 + item.Column, item);
                                    tempSymbol = weathOfPandaSpinResult.GetNewItemList(item.Column)[item.Row].symbol;
                                    weathOfPandaSpinResult.GetNewItemList(item.Column)[item.Row].symbol =
                                        new Symbol(101 + item.Column, tempSymbol.Image, tempSymbol.Rows, tempSymbol.AnimationName, tempSymbol.Appear_Animation, tempSymbol.Zindex, tempSymbol.SoundName, tempSymbol.Priority, 0, 0);

                                }
                                break;
                            }
	                    }
	                }
                }
            }
            catch (Exception e)
            {
				Debug.LogError (e);
			}
		}

        /// <summary>
        /// Creates a sprite image for itemID over the cell's existing image and wraps it in a new
        /// ItemImage with the same column and row. It returns null if any step throws.
        /// DoSomeThingWithResultSymbols ignores the return value, so only the created image matters
        /// there.
        /// </summary>
        private ItemImage CreateSymbol(int column, int row, int itemID, ItemImage itemImage)
        {
            try
            {
                Image image = GameObject.Instantiate(SlotsPrefabs.image, itemImage.Image.transform);
                image.overrideSprite = SlotsResourcesLoader.GetSymbolSprite(itemID);
                // WeathOfPandaNormalUILogicController looks up this name to place its letters. The
                // name holds only the column, so a lookup finds one overlay per column.
                image.name = "image_" + column;
                image.SetNativeSize();
                // Setting the world position after SetNativeSize centres the overlay exactly on
                // the original symbol.
                image.transform.position = itemImage.Image.transform.position;
                //使字母盖住原来的符号
                image.transform.SetAsLastSibling();

                Item item = new Item(SlotsResourcesLoader.GetSymbol(itemID));
                ItemImage alphaItemImage = new ItemImage(item, image, column, row);
                return alphaItemImage;

            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogError("创建字母Item出错");
                return null;
            }
        }

	}
}
