/*
 * Adds bookkeeping to the viewport. Every symbol created here is recorded as a fixed image, so
 * DestroyFixedItemImages can remove them all when the spin ends. Result images can also be moved
 * to the front of this viewport.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TalviVan;

public class TopViewPort : ViewportHelper
{
    public List<ItemImage> resultItemImage = new List<ItemImage>();

    // 构造固定图标时，用于存储固定图标，在轮滚过程结束时，进行销毁.
    private List<ItemImage> FixedItemImageList = new List<ItemImage>();

    public override ItemImage CreateSymbol(int column, int row, int itemID) {
        ItemImage itemImage = base.CreateSymbol(column, row, itemID);
        FixedItemImageList.Add( itemImage );
        return itemImage;
    }

    public override ItemImage CreateSymbol(ItemImage itemImage, int itemID) {
	ItemImage newItemImage = base.CreateSymbol( itemImage, itemID );
	FixedItemImageList.Add( newItemImage );
	return newItemImage;
    }

    public ItemImage CreateSymbol(ItemImage itemImage) {
	Debug.Log("创建固定item");
        // Goes through the overridden creator, so the copy is tracked too.
        return CreateSymbol( itemImage.Column, itemImage.Row, itemImage.Item.symbol.ItemID );
    }

    public List<ItemImage> GetCurFixedItemImageList()
    {
        // Returns the live list, so callers see and change the same entries.
        return this.FixedItemImageList;
    }

    /// <summary>
    ///  销毁本次spin过程中，固定的图标.
    /// </summary>
    public void DestroyFixedItemImages( List<ItemImage> itemImages = null ) {

        if ( itemImages == null ) {
            itemImages = new List<ItemImage>();
        }
        foreach ( ItemImage itemImage in FixedItemImageList ) {
            itemImages.Add( itemImage );
        }

        // Loops over the separate list because Destroy removes each entry from FixedItemImageList,
        // which would break a foreach over that list. Any list the caller passes is extended here,
        // and its images are destroyed too.
        for ( int i = 0; i < itemImages.Count; i++ ) {
            Destroy( itemImages[ i ] );
        }
        FixedItemImageList.Clear();
    }

    public void Destroy(ItemImage itemImage) {
        FixedItemImageList.Remove(itemImage);
        if (itemImage.Image != null) {
		Destroy( itemImage.Image.gameObject );
        }
    }

    /// <summary>
    /// 图标将要进入终结行动.
    /// </summary>
    public void PopIntoFrontEnd( ItemImage itemImage )
    {
        // Skips images that were already added, so nothing is listed twice.
        if (resultItemImage.Contains(itemImage))
        {
            return;
        }

        // Reparenting and moving the image last draws it over this viewport's other images. The
        // play bar texts are then moved last again so they stay on top.
        itemImage.Image.transform.SetParent(this.transform);
        itemImage.Image.transform.SetAsLastSibling();
        resultItemImage.Add(itemImage);

        PlayBarUIController.Instance.MoveTextsToLastSibling();
    }

    public void RemoveItemImage(ItemImage itemImage)
    {
        // Only drops the list entry; the image keeps its parent and position.
        resultItemImage.Remove(itemImage);
    }
}
