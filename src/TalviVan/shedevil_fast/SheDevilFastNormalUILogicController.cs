/*
 * Base-game counterpart of the free-game controller. On enable it moves the "JackpotBar" child to
 * x -135 and y 200 times the adaptation factor. When the reels stop, it cancels any pending
 * "SpinOnClick" Invoke before the base handler runs.
 */
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 小中免费游戏界面逻辑代理
    /// </summary>
    public class SheDevilFastNormalUILogicController : NormalUILogicController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            var transform = TranformHelper.FindTransformWithName(this.transform, "JackpotBar");
            transform.transform.localPosition = new Vector3(-135, 200 * DynamicAdaptation.GetPositionPercentage(transform.transform), 0);
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            // The IsInvoking check only skips CancelInvoke when nothing is queued; the base stop
            // logic runs either way.
            if (IsInvoking("SpinOnClick"))
            {
                CancelInvoke("SpinOnClick");
            }
            base.OnRotationStoped(spinResult);
        }

    }
}
