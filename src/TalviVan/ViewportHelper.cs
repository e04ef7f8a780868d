/*
 * Builds symbol and theme images under a viewport and maps grid cells to positions in it, reading
 * the viewport, item and column separator sizes from the current theme config. The origin is at
 * the viewport centre with Y pointing up, so the top edge is at H/2 and the left edge at -W/2. Row
 * 0 is the top row, and columns run left to right with a separator between each pair. CreateSymbol
 * places new images through GetItemCenterPosition, and subclasses may override the virtual
 * creators, the separator width and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;

namespace TalviVan
{
    public class ViewportHelper : MonoBehaviour
    {
        public virtual ItemImage CreateSymbol(int column, int row, int itemID)
        {
		Debug.Log("base view 创建itemimage");
            // The image is parented under this viewport, so the local position set below is in
            // viewport space.
            Image img = Object.Instantiate(SlotsPrefabs.image, this.transform);
            img.sprite = SlotsResourcesLoader.GetSymbolSprite(itemID);
            img.overrideSprite =  SlotsResourcesLoader.GetSymbolSprite(itemID);
            img.name = "image_" + column + "_" + row;
            img.SetNativeSize();
            img.transform.localPosition = GetItemCenterPosition(column, row);
            Item item = new Item(SlotsResourcesLoader.GetSymbol(itemID));

            ItemImage itemImage = new ItemImage(item, img,column,row);
            return itemImage;
        }

        public virtual ItemImage CreateSymbol(ItemImage itemImage, int itemID)
        {
		Debug.Log("base view 创建itemimage.");
            Image img = Object.Instantiate(SlotsPrefabs.image, this.transform);
            img.sprite = SlotsResourcesLoader.GetSymbolSprite(itemID);
            img.overrideSprite =  SlotsResourcesLoader.GetSymbolSprite(itemID);
            img.name = "new_"+itemImage.Image.name;
            img.SetNativeSize();
            // Copies the world position of the image it replaces and keeps its column and row, so
            // the new symbol sits exactly over the old one.
            img.transform.position = itemImage.Image.transform.position;
            Item item = new Item(SlotsResourcesLoader.GetSymbol(itemID));

            ItemImage newItemImage = new ItemImage(item, img, itemImage.Column, itemImage.Row);
            return newItemImage;
        }

        public virtual Image CreateThemeImage(Transform transform, Vector3 pos, string imagePath, string imageName) {
            // Logs an error and returns null when there is no parent or no path; pos is applied as
            // a world position.
            if (transform == null || string.IsNullOrEmpty(imagePath)) {
                Debug.LogError("CreateThemeImage transform == null || string.IsNullOrEmpty(imagePath)");
                return null;
            }
            Debug.Log("base  创建image.");
            Image img = Object.Instantiate( SlotsPrefabs.image, transform );
            img.sprite = SlotsResourcesLoader.GetSprite( imagePath );
            img.overrideSprite = SlotsResourcesLoader.GetSprite( imagePath );
            img.name = imageName;
            img.SetNativeSize();
            img.transform.position = pos;
            return img;
        }

        public static float GetViewPortHeight()
        {
            return ThemeConfigPool.GetCurrentConfig().UI.view_ports.Height;
        }

        public static float GetViewPortWidth() {
            return ThemeConfigPool.GetCurrentConfig().UI.view_ports.Width;
        }

        public static float GetItemHeigth()
        {
            return ThemeConfigPool.GetCurrentConfig().rotation.Item_height;
        }

        public static float GetItemWidth()
        {
            return ThemeConfigPool.GetCurrentConfig().rotation.Item_width;
        }

        public virtual float GetColumnSeparatorWidth()
        {
            return ThemeConfigPool.GetCurrentConfig().UI.spin_background.Column_separator_width;
        }

        public static float GetViewPortTopY()
        {
            return GetViewPortHeight() / 2;
        }
        public static float GetViewPortBottomY()
        {
            return GetViewPortTopY() - GetViewPortHeight();
        }

        public static float GetViewPortLeftX() {
            return -GetViewPortWidth() / 2;
        }

        public static float GetViewPortRightX() {
            return GetViewPortWidth() / 2;
        }

        public int GetColumns()
        {
            return ThemeConfigPool.GetCurrentConfig().Columns;
        }

        public int GetRows()
        {
            return ThemeConfigPool.GetCurrentConfig().Rows;
        }


        public virtual Vector3 GetItemCenterPosition(int column, int row)
        {
            //Y为图标的中心点Y
            float centerY = (row + 0.5f) * GetItemHeigth();

            // Rows count downward from the top edge. For example, viewport height 600 and item
            // height 200 put row 1 at 300 - 1.5*200 = 0.
            float posY = GetViewPortTopY() - centerY;

            //X为图标的中心点X
            float itemCenterX = GetItemWidth() * (column + 0.5f) + column * GetColumnSeparatorWidth();
            // Each column step is one item width plus one separator. For example, width 1000, item
            // width 200, separator 10 and column 2 give -500 + 200*2.5 + 2*10 = 20.
            float posX = GetViewPortLeftX() + itemCenterX;
            return new Vector3(posX, posY, 0);
        }

        // viewport的坐标系
        // x 轴向右， y轴向上， 原点为Canvas 的2d 坐标系的原点.

        /// 获得指定轴的中心点坐标
        ///     （左键1为original点）.
        public virtual Vector2 GetColumnCenterLocalPosition( int col )
        {
            // Same X as GetItemCenterPosition, written as half an item plus col steps of one item
            // width and one separator.
            float posX =  - GetViewPortWidth() / 2  
                    +    GetItemWidth() / 2
                    +    (col) * ( GetItemWidth() + GetColumnSeparatorWidth() );
            return new Vector2( posX , 0 );
        }

        /// <summary>
        /// 获得指定轴的顶点坐标
        /// （左键1为original点）.
        /// </summary>
        public virtual Vector2 GetColumnTopLocalPosition( int col )
        {
            float posX =  - GetViewPortWidth() / 2
                    +    GetItemWidth() / 2 
                    +    (col ) * ( GetItemWidth() + GetColumnSeparatorWidth() );
            // Y is -H/2, the bottom edge in the Y-up system; GetItemLocalPosition stacks rows
            // upward from it.
            return new Vector2( posX , - GetViewPortHeight() / 2 );
        }

        /// <summary>
        /// 基于轴的顶点坐标计算，计算图标的 局部坐标
        /// </summary>
        public virtual Vector2 GetItemLocalPosition(int col, int row)
        {
            Vector2 topPos = GetColumnTopLocalPosition( col );

            //第1格的坐标.
            Vector2 firstItemPos = new Vector2(topPos.x,topPos.y + GetItemHeigth() / 2);

            //index=0 是屏幕最上的图标. index = rows - 1 为屏幕最下面的图标. index = - 1 或 = rows 为屏幕外的图标.
            Vector2 pos = new Vector2(firstItemPos.x, firstItemPos.y + ( ThemeConfigPool.GetCurrentConfig().Rows - 1 - row ) * GetItemHeigth());
            return pos;
        }

        public virtual Vector2 GetItemLocalPosition(Position pos)
        {
            return GetItemLocalPosition(pos.Column, pos.Row);
        }


        protected virtual void OnDestroy()
        {

        }
    }

}
