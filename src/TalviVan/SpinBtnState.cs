/*
 * Four button states numbered 0 to 3, with an enabled and a disabled value for both spin and stop.
 */
namespace TalviVan
{
    /// <summary>
    /// 轉輪按鈕狀態
    /// </summary>
    public enum SpinBtnState : int
    {
        SPIN_ENABLE = 0,
        SPIN_DISABLE = 1,
        STOP_ENABLE = 2,
        STOP_DISABLE = 3
    }
}
