/*
 * Free-game screen controller. On enable it places the "JackpotBar" child at x -135 and at a y
 * scaled by the screen-adaptation factor. When the reels stop, it cancels any pending
 * "SpinOnClick" Invoke before handing off to the base handler.
 */
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 中免费游戏界面逻辑代理
    /// </summary>
    public class SheDevilFastFreeUILogicController : FreeUILogicController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            var transform = TranformHelper.FindTransformWithName(this.transform, "JackpotBar");
            // Example: a position percentage of 1.1 puts the bar at y 220.
            transform.transform.localPosition = new Vector3(-135, 200 * DynamicAdaptation.GetPositionPercentage(transform.transform), 0);
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            // A queued SpinOnClick would otherwise still fire after this stop.
            if (IsInvoking("SpinOnClick"))
            {
                CancelInvoke("SpinOnClick");
            }
            base.OnRotationStoped(spinResult);
        }
    }
}
