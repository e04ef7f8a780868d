/*
 * Public interface that answers questions during a spin, either from an item id or from a
 * SpinResult and a column index.
 */
namespace TalviVan
{
    public interface IRotationUnitHelper
    {
        bool IsScatter(int itemId);
        bool IsSpeedUp(SpinResult result, int column);
        string GetScatterSound(SpinResult result, int column);
        string GetFastStopScatterSound(SpinResult result);
        bool IsAdjacent();
    }
}
