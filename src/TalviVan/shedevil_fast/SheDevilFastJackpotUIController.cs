/*
 * Jackpot bar controller for this theme. It scales itself to the screen on Awake. After each spin
 * it runs the base refresh and then reloads from the Fast Cash info that the spin result list
 * attaches to its last result. A bet change also re-initialises the bar values after the base
 * handling.
 */
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// Jackpot UI 控制器
    /// </summary>
    public class SheDevilFastJackpotUIController : FastCashJackpotUIController
    {


        protected override void Awake()
        {

            // The scale is set before base.Awake runs.
            base.transform.localScale = DynamicAdaptation.GetScaleVector3(this.transform);
            base.Awake();
        }
        public override void RefreshJackpotBarOnSpinResult(SpinResult spinResult)
        {
            base.RefreshJackpotBarOnSpinResult(spinResult);
            SheDevilFastSpinResult sDeFastResult = (SheDevilFastSpinResult)spinResult;
            LitJson.JsonData fastCashJsonData = sDeFastResult.GetFastCashInfo();
            // Only the last result in a spin list carries Fast Cash info. For other results this
            // returns null, so they skip the update and keep the current values.
            if(fastCashJsonData != null)
            {
                fastCashJackpotInfo.updata(fastCashJsonData);
                InitValue();
                InitJackpotBarValue();
            }
        }

        public override void RefreshJackpotBarOnBetChange()
        {
            base.RefreshJackpotBarOnBetChange();
            InitJackpotBarValue();
        }


    }
}
