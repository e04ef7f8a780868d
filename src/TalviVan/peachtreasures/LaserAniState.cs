/*
 * Laser animation state with two values: IDLE is 0 and PLAYING is 1.
 */
namespace TalviVan.peachtreasures
{
    public enum LaserAniState : int
    {
        IDLE = 0,
        PLAYING = 1
    }
}
