/*
 * For the liondance theme, this runs the switch into respin mode. It places an item_tiao_1 bar
 * image on the play bar and marks the reel symbols. It then starts the inherited switch process.
 * Once that is done, it shows the remaining-spins counter.
 */
using EvleRio;
using TalviVan.beyondoasis;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.liondance
{
    public class LionDanceRespinChangePlayer : LightningLinkRespinChangePlayer
    {
        public string path = ThemeManager.GetInstance().GetThemeResourcesName().ToLower();
        protected override void PlayAnimation()
        {
            var img_tiao = LionDance.CreateImage("item_tiao_1", PlayBarUIController.Instance.view_4.transform, Vector3.zero,
                ThemeManager.GetInstance().GetThemeResourcesName() + "__base__item_tiao_1");
            DrawItemMask();
            StartCoroutine(PlaySwitchProcess());
        }   
        protected override void DrawEachItemMask(ItemImage item, string itemMaskPath)
        {
            var curItem = item;
            // Symbols with ID 0 or 1 are tinted to 30% grey, and every other ID except 2 gets a
            // mask image laid over it. ID 2, which the hit player collects as bonus, is left
            // unchanged.
            if (curItem.Item.symbol.ItemID != 2 && curItem.Item.symbol.ItemID != 0 && curItem.Item.symbol.ItemID != 1)
            {
                BeyondOasis.CreateImage("item_mask", curItem.Image.transform, Vector3.zero, itemMaskPath);

            }
            else if (curItem.Item.symbol.ItemID == 1 || curItem.Item.symbol.ItemID == 0)
            {
                curItem.Image.color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
        protected override IEnumerator PlayProcess_AfterProcess()
        {
            LionDance.instance.ReMaining.gameObject.SetActive(true);
            LionDance.instance.ReMaining.transform.SetAsLastSibling();
            // The counter starts at 3 whenever respin mode begins.
            LionDance.instance.remaining_text.text = "3";
            yield return new WaitForSeconds(1);
        }
    }


}
