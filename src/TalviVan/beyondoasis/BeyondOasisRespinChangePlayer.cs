/*
 * Plays the transition into respin for this theme. It fixes the playing time at five seconds and
 * draws masks over reel items, skipping symbols 2 and 14. Its after-process step spawns a frame
 * particle and shows the remaining-respin counter at 3 before running the base step.
 * OnRotationStart in the normal controller later counts that counter down.
 */
using System.Collections;
using UnityEngine;
using EvleRio;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisRespinChangePlayer : LightningLinkRespinChangePlayer
    {
        /// <summary>
        /// Resolved once, when the component is created, and used to build the frame prefab path.
        /// </summary>
        public string path = ThemeManager.GetInstance().GetThemeResourcesName().ToLower();
        protected override float MIN_PLAYING_TIME
        {
            get { return 5.0F; }
        }
        protected override float MAX_PLAYING_TIME
        {
            get { return 5.0F; }
        }
        protected override float GetMinimumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override float GetMaximumPlayingTime()
        {
            return MIN_PLAYING_TIME;
        }

        protected override void DrawEachItemMask(ItemImage item, string itemMaskPath)
        {
            if (item == null)
            {
                return;
            }
            // Symbols 2 and 14, the same IDs RespinHitPlayer gathers as bonus items, stay
            // unmasked.
            if (item.Item.symbol.ItemID == 2 || item.Item.symbol.ItemID == 14)
            {
                return;
            }
            // During free spin the result has a single item on reel index 1 (see ResetItemList),
            // and the mask there is drawn at three times normal scale.
            if (ThemeSession.Instance.IsFreeSpin() && item.Column == 1)
            {
                ImageHelper.CreateSlostImage("item_mask", item.Image.transform, Vector3.zero, itemMaskPath, Vector3.one * 3f);
            }
            else
            {
                ImageHelper.CreateSlostImage("item_mask", item.Image.transform, Vector3.zero, itemMaskPath, Vector3.one);
            }
        }


        protected override IEnumerator PlayProcess_AfterProcess()
        {
            BeyondOasis.instance.game_frame = Instantiate(SlotsResourcesLoader.GetGameObject(path + "/prefabs/respin_frame_particle"), this.transform);
            ParticleManager.SetParticle(BeyondOasis.instance.game_frame, 0);
            BeyondOasis.instance.game_frame.transform.localScale = DynamicAdaptation.GetScaleVector3(BeyondOasis.instance.game_frame.transform);
            BeyondOasis.instance.ReMaining.gameObject.SetActive(true);
            // The last sibling is drawn on top of the other UI children.
            BeyondOasis.instance.ReMaining.transform.SetAsLastSibling();
            // Set before the base step runs, so the counter reads 3 when shown.
            BeyondOasis.instance.remaining_text.text = "3";
            yield return base.PlayProcess_AfterProcess();
        }
    }
}
