/*
 * Shows this theme's four jackpot tiers. It reads mini, minor, major and grand as longs from the
 * session's jackpot JSON and pushes each into its inherited coin counter. The same read runs when
 * the bar is initialised and after every spin result, so the bar mirrors the session data rather
 * than the result passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;

public class FineGoldJackpotUIController : JackPotUIController
{

    protected override void InitJackpotBarValue()
    {

        RefreshJackpot();
    }

    public override void RefreshJackpotBarOnSpinResult(SpinResult spinResult)
    {
        RefreshJackpot();
    }

    void RefreshJackpot()
    {
        long mini = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "mini");
        long minor = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "minor");
        long major = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "major");
        long grand = JsonUtil.GetLong(ThemeSession.Instance.Jackpotinfo, "grand");
        // A tier is written only when its text field is assigned, so a layout without one of the
        // labels leaves that tier untouched.
        if (mini_text != null)
        {
            addMiniCoins.SetLabelCoins(mini);
        }
        if (minor_text != null)
        {
            addMinorCoins.SetLabelCoins(minor);
        }
        if (major_text != null)
        {
            addMajorCoins.SetLabelCoins(major);
        }
        if (grand_text != null)
        {
            addGrandCoins.SetLabelCoins(grand);
        }

    }
}
