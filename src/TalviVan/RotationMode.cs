/*
 * Two rotation layouts, with Classic as 0 and Grid as 1.
 */
namespace TalviVan
{
    public enum RotationMode : int
    {
        Classic = 0,
        Grid = 1
    }
}
