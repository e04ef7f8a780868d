/*
 * Spin modes numbered 0 to 2; IRotation.SetSpinMode takes one of these.
 */
namespace TalviVan
{
    public enum SpinMode : int
    {
        NormalSpin = 0,
        FastSpin = 1,
        AccelerateSpin = 2
    }
}
