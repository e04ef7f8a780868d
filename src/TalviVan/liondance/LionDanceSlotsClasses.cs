/*
 * Names the type for each slot framework role by returning Type objects from SlotsClasses
 * overrides. Several roles reuse shared or Beyond Oasis types. The playing scene comes from the
 * beyondoasis namespace, the jackpot UI and free spin statement use BeyondOasis types, and the
 * rotation helper is the plain AnyScatterRotationUnitHelper. BuildJackpotInfo differs from the
 * other overrides: it builds a LionDanceJackpotInfo object directly from the jackpot JSON instead
 * of returning a type.
 */
using System;
using TalviVan.beyondoasis;

namespace TalviVan.liondance
{
    public class LionDanceSlotsClasses : SlotsClasses
    {
        /// <summary>
        /// 播放场景
        /// </summary>
        public override Type GetPlayingScene()
        {
            // LionDancePlayingScene adds LionDanceThemeUtility, whose fixed list is the BONUS_ID
            // item images.
            return typeof(LionDancePlayingScene);
        }

        /// <summary>
        /// 旋转处理
        /// </summary>
        public override Type GetRotationUnitHelper()
        {
            // Uses the shared AnyScatterRotationUnitHelper with no theme override.
            return typeof(AnyScatterRotationUnitHelper);
        }

        /// <summary>
        /// 普通的UI
        /// </summary>
        public override Type GetNormalUILogicController()
        {
            return typeof(LionDanceNormalUILogicController);
        }

        /// <summary>
        /// 免费UI旋转
        /// </summary>
        public override Type GetFreeUILogicController()
        {
            return typeof(LionDanceFreeUILogicController);
        }

        /// <summary>
        /// 结果类
        /// </summary>
        public override Type GetSpinResult()
        {
            return typeof(LionDanceSpinResult);
        }

        public override Type GetSpinResultList()
        {
            return typeof(LionDanceSpinResultList);
        }

        public override Type GetThemeController()
        {
            return typeof(LionDanceController);
        }

        /// <summary>
        /// 触发免费奖励
        /// </summary>
        public override Type GetTriggerFreeSpin()
        {
            return typeof(LionDanceTriggerFreeSpin);
        }

        public override Type GetJackpotUIController()
        {
            return typeof(BeyondOasisJackpotUIController);
        }

        public override Type GetJackpotPlayingController()
        {
            return typeof(LionDanceJackpotPlayingController);
        }

        public override Type GetFreeStatementFreeSpin()
        {
            return typeof(BeyondOasisStatementFreeSpin);
        }

        /// <summary>
        /// Normal模式, 使用GridRotationUnit
        /// </summary>
        public override Type GetGridRotationUnit()
        {
            return typeof(LionDanceGridRotationUnit);
        }

        public override Type GetClassicRotationUnit()
        {
            // Separate from the grid unit above, classic rotation units get their own Lion Dance
            // type.
            return typeof(LionDanceClassicRotationUnit);
        }

        public override Type GetRespinHitPlayer()
        {
            // The three respin roles (hit, change and settlement) each get a Lion Dance player
            // type.
            return typeof(LionDanceRespinHitPlayer);
        }

        public override Type GetRespinChangePlayer()
        {
            return typeof(LionDanceRespinChangePlayer);
        }

        public override Type GetRespinSettlementPlayer()
        {
            return typeof(LionDanceRespinSettlementPlayer);
        }

        public override IJackpotInfo BuildJackpotInfo(LitJson.JsonData jsonData)
        {
            return new LionDanceJackpotInfo(jsonData);
        }
    }
}
