/*
 * Supplies the Lightning Link scene and its theme utility. The scene's static `Instance` and
 * `CurThemeUtility` re-expose the base singletons cast to the Lightning Link types, which yields
 * null when the active scene or utility is another type. `GetThemeUtility` attaches the Lightning
 * Link utility with `AddComponentType.OnlyOne`. The utility holds the effect prefab paths, the
 * particle size rate and the bonus ids that the effect data classes read. It also offers
 * settlement hooks whose base versions end immediately, and `PlayLightLink`, which hands a list of
 * effect data to the shared sequential player.
 */
using Common;
using EvleRio;
using TalviVan;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalviVan
{
    public class LightningLinkPlayingScene : PlayingScene
    {
        public static new LightningLinkPlayingScene Instance
        {
            get
            {
                return PlayingScene.Instance as LightningLinkPlayingScene;
            }
        }
        public new LightningLinkThemeUtility CurThemeUtility
        {
            get
            {
                return base.CurThemeUtility as LightningLinkThemeUtility;
            }
        }
        protected override ThemeUtility GetThemeUtility()
        {
            // Uses `AddComponentType.OnlyOne` when adding the utility component.
            return gameObject.AddComponent<LightningLinkThemeUtility>(AddComponentType.OnlyOne);
        }
    }


    /// <summary>
    ///  特效
    /// </summary>
    public class LightningLinkThemeUtility : ThemeUtility
    {
        public virtual string LightningSettlementEffectPath1 => "slots__lightninglinkbase__effects__prefab__settlement_lightning_effect_fab";
        public virtual string LightningSettlementEffectPath2 => "slots__lightninglinkbase__effects__prefab__settlement_burst_effect_fab";
        /// <summary>
        /// Multiplied by the start-to-end distance to give the lightning particle start size.
        /// </summary>
        public virtual float Lightning_particle_startsize_rate => 0.375f;

        #region 验钞机金额变化
        #region PlayProcess_FakeFunc
        public class SettlementData
        {

        }
        public IEnumerator PlaySettlementByEachBonus(ItemImage bonus, SpinResult result, SettlementData settlementData)
        {
            yield return PlayEachBonus(bonus, result, settlementData);
        }

        /// <summary>
        /// The base version ends at once, so `PlaySettlementByEachBonus` completes immediately
        /// unless a subclass overrides this.
        /// </summary>
        protected virtual IEnumerator PlayEachBonus(ItemImage bonus, SpinResult result, SettlementData settlementData)
        {
            yield break;
        }
        protected virtual IEnumerator ShowJackpot(SpinResult spinResult, JackpotType type, JackpotWin jackpotResult)
        {
            yield break;
        }
        #endregion
        #endregion

        #region Respine相关
        /// <summary>
        /// Built from the current theme's resource name, so each theme resolves its own mask image.
        /// </summary>
        public virtual string ItemMaskPath => $"{ThemeManager.GetInstance().GetThemeResourcesName()}__base__black";

        public virtual string RespinCountEffectPath1 => "slots__lightninglinkbase__effects__prefab__reset_spin_count_effect_fab";

        public virtual string VillSwitchRespinPath1 => "slots__lightninglinkbase__effects__prefab__switch_respin_fab";

        public virtual string VillSwitchRespinPath2 => "slots__lightninglinkbase__effects__prefab__switch_respin_effect_fab";

        /// <summary>
        /// 地步长度缩放比例
        /// </summary>
        public virtual float BonusFrameWidthScaleRate => 0;
        /// <summary>
        /// 底部高度缩放比例
        /// </summary>
        public virtual float BonusFrameHeightScaleRate => 0;

        public virtual string LightningBonusFrameFirstImagePath => "slots__lightninglinkbase__animation__lightning_bonus_frame__01";
        public virtual string LightningBonusFrameAnimationName => "lightning_bonus_frame";
        public virtual int BONUS_ID => 2;
        public virtual int BONUS_ID_2 => 14;
        /// <summary>
        /// Finds the reel item images whose id is `BONUS_ID`, which defaults to 2.
        /// </summary>
        public virtual List<ItemImage> GetFixedList() => RotationController.Instance.FindItemImageList(BONUS_ID);
        #endregion

        #region LightLink转场特效
        /// <summary>
        /// 播放Lightning Link转场特效
        /// </summary>
        /// <param name="lightningParticleDatas">依次播放的特效数据</param>
        /// <returns></returns>
        public static IEnumerator PlayLightLink(params CustomAnimationData[] lightningParticleDatas)
        {
            // Items play in argument order. This coroutine ends only after the last item's
            // duration and its after event.
            yield return CustomAnimationData.PlayCustomAnimation(lightningParticleDatas);
            yield break;
        }
        #endregion

    }
}
