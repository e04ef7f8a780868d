/*
 * Eight rotation states with consecutive values 0 to 7, so comparing them follows declaration
 * order.
 */
namespace TalviVan
{
    public enum RotationState : int
    {
        IDLE = 0,
        STARTED = 1,
        CONSTANT_SPEED = 2,
        X2_CONSTANT_SPEED = 3,
        STOPPING = 4,
        BACK = 5,
        STOPED = 6,
        EXIT = 7
    }
}
