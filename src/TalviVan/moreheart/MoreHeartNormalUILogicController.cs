/*
 * Base-game UI logic for this theme, matching the free-spin controller. On enable, it rebuilds the
 * classic rotation containers. After each result animation with respins left, it calls ResetRespin
 * when Bonus_Count has risen above pre_BonusCount, then records the new count before the base
 * handling runs.
 */
using UnityEngine;

namespace TalviVan.moreheart
{
    public class MoreHeartNormalUILogicController : NormalUILogicController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            MoreHeartClassicRotationController.Instance.DestroyContainers();
            MoreHeartClassicRotationController.Instance.Initialize();
        }

        protected override void OnResultAnimationFinished(SpinResult result)
        {
            // The result must be a MoreHeartSpinResult and the play bar a
            // MoreHeartPlayBarUIController, or these casts throw.
            MoreHeartSpinResult moreHeartSpinResult = (MoreHeartSpinResult)result;
            if (ThemeSession.Instance.HasReSpinLeft())
            {
                MoreHeartPlayBarUIController bar = (MoreHeartPlayBarUIController) PlayBarUIController.Instance; 
                if (bar.pre_BonusCount < moreHeartSpinResult.Bonus_Count)
                {
                    bar.ResetRespin();
                }
                bar.ResetBonusCount(moreHeartSpinResult.Bonus_Count);
            }
            base.OnResultAnimationFinished(result);
        }
    }
}
