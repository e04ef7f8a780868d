/*
 * Stop modes that IRotation.SetStopMode takes; FastStop gets the implicit value 1.
 */
namespace TalviVan
{
    public enum StopMode : int
    {
        NormalStop = 0,
        FastStop
    }
}
