/*
 * After a spin, refreshes the four jackpot bar counters from the values in ThemeSession's jackpot
 * info.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;
using LitJson;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoJackPotUIController : JackPotUIController
    {
        public ZhaocaijinbaoJackPotUIController() : base() { }

        public override void RefreshJackpotBarOnSpinResult(SpinResult spinResult)
        {
            // Each counter is updated only when its text field exists, so a layout may leave out
            // any tier. Each value is read by key through JsonUtil.GetLong.
            if (mini_text != null)
                addMiniCoins.SetLabelCoins(JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini"));
            if (minor_text != null)
                addMinorCoins.SetLabelCoins(JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor"));
            if (major_text != null)
                addMajorCoins.SetLabelCoins(JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "major"));
            if (grand_text != null)
                addGrandCoins.SetLabelCoins(JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "grand"));
        }
    }
}
