/*
 * Internal interface for a rotation: start it, stop it with a SpinResult, and set its spin and
 * stop modes.
 */
namespace TalviVan
{
    interface IRotation
    {
        void StartRotation();
        void StopRotation(SpinResult result);
        void SetSpinMode(SpinMode mode);
        void SetStopMode(StopMode mode);
    }
}
