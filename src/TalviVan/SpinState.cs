/*
 * Spin states whose values have gaps: 1 and 4 are unused, and EXIT is 7.
 */
namespace TalviVan
{
    /// <summary>
    /// 轉動狀態
    /// <remarks>STOP = 0 IDLE也再次變為可轉動狀態，且轉輪也當停轉</remarks>
    /// </summary>
    public enum SpinState : int
    {
        STATUS_IDLE = 0,
        STATUS_SPINING = 2,
        STATUS_HAVERESULT = 3,
        STATUS_STOPING = 5,
        STATUS_FAST_STOPING = 6,
        /// <summary>
        /// This has the same value as STATUS_IDLE, so a switch cannot list both as separate cases,
        /// and a value of 0 may print as either name.
        /// </summary>
        STATUS_STOPED = SpinState.STATUS_IDLE,
        STATUS_EXIT = 7
    }
}
