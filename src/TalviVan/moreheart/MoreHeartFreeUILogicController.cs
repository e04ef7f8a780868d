/*
 * Free-spin UI logic for this theme. On enable, it rebuilds the classic rotation containers. After
 * each result animation with respins left, it calls ResetRespin on the play bar when the bonus
 * count has grown, then stores the new count.
 */
using UnityEngine;

namespace TalviVan.moreheart
{
    public class MoreHeartFreeUILogicController : FreeUILogicController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            MoreHeartClassicRotationController.Instance.DestroyContainers();
            MoreHeartClassicRotationController.Instance.Initialize();
        }

        protected override void OnResultAnimationFinished(SpinResult result)
        {
            MoreHeartSpinResult moreHeartSpinResult = (MoreHeartSpinResult)result;
            // ResetRespin runs before ResetBonusCount so the comparison uses the previous count.
            // With pre_BonusCount 6 and Bonus_Count 8 the respins reset; with 8 and 8 they do not.
            if (ThemeSession.Instance.HasReSpinLeft())
            {
                MoreHeartPlayBarUIController bar = (MoreHeartPlayBarUIController)PlayBarUIController.Instance;
                if (bar.pre_BonusCount < moreHeartSpinResult.Bonus_Count)
                {
                    bar.ResetRespin();
                }
                bar.ResetBonusCount(moreHeartSpinResult.Bonus_Count);
            }
            base.OnResultAnimationFinished(result);
        }

        /// <summary>
        /// Left empty, so this controller does not run the base rotation switch.
        /// </summary>
        protected override void SwitchRotation(SpinResult result)
        {
        }
    }
}
