using System.Collections.Generic;

namespace TalviVan.sunandmoon
{
    /// <summary>
    /// Classic reels whose columns draw the bonus (pyramid) images over their landed symbols; the
    /// bonus player plays them all and has them removed once it stops.
    /// </summary>
    public class SunAndMoonRotationController : ClassicRotationController
    {
        public new static SunAndMoonRotationController Instance;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        /// <summary>The bonus images of every column, column by column.</summary>
        public List<ItemImage> GetItemImagePyramid()
        {
            List<ItemImage> images = new List<ItemImage>();
            for (int column = 0; column < GetColumns(); column++)
            {
                images.AddRange(Unit(column).GetItemImagePyramid());
            }
            return images;
        }

        public void DestroyItemImagePyramid()
        {
            for (int column = 0; column < GetColumns(); column++)
            {
                Unit(column).DestroyItemImagePyramid();
            }
        }

        private SunAndMoonRotationUnit Unit(int column)
        {
            return (SunAndMoonRotationUnit)GetRotationUnit(column, 0);
        }
    }
}
