/*
 * Plays the switch into respin mode. It is ready only on the spin that hits respin, and all three
 * timing values are 0.1 s. Outside free spin it adds two line images to Item_Line and lifts that
 * object just above view_3. It then fades in a full-screen red background at the back of this
 * player, hands that background to the play bar so EndRespin can fade it out, starts the respin
 * music and shows the respin frame particle.
 */
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartRespinChangePlayer : RespinChangePlayer
    {
        const float ANIMATION_TIME = 0.1f;
        public MoreHeartRespinChangePlayer()
        {
        }

        protected override float GetMinimumPlayingTime()
        {
            return ANIMATION_TIME;
        }
        protected override float GetMaximumPlayingTime()
        {
            return ANIMATION_TIME;
        }
        protected override float GetAnimationTime()
        {
            return ANIMATION_TIME;
        }
        protected override bool IsReady()
        {
            return ThemeSession.Instance.IsHitRespin();
        }
        protected override void PlayAnimation()
        {
            if (!ThemeSession.Instance.IsFreeSpin())
            {
                Transform itemLine = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel, "Item_Line");
                Image line = CreateImage("line_col", itemLine, Vector3.zero, ThemeManager.GetInstance().GetThemeResourcesName()+ "/base/item_tiao_respin");
                Image line2 = CreateImage("line_row", itemLine, Vector3.zero, ThemeManager.GetInstance().GetThemeResourcesName() + "/base/item_tiao_row");
                // Lifting Item_Line to view_3's index plus one draws the lines just above view_3.
                // Settlement later clears these lines and moves the object back.
                itemLine.SetSiblingIndex(PlayBarUIController.Instance.view_3.GetSiblingIndex() + 1);
            }
            Image BG_Red = CreateImage("BG_Red", transform, Vector3.zero, ThemeManager.GetInstance().GetThemeResourcesName() + "/base/bg_respin");
            // Moving the red background to first sibling draws it behind this player's other
            // children.
            BG_Red.transform.SetAsFirstSibling();
            BG_Red.transform.localScale = DynamicAdaptation.GetScaleVector3FullScreen(BG_Red.transform);
            Painter.FadeIn(BG_Red.transform, 1, 0.5f, true);
            MoreHeartPlayBarUIController.Instance.SetBgRed(BG_Red);   
            SlotsMusicPlayer.Instance.PlaySpecialBGM("respin");
            MoreHeartPlayBarUIController.Instance.ReSpinFramePtc();
        }
        Image CreateImage(string name, Transform tf, Vector3 pos, string spritePath)
        {
            // Creates an image from the shared prefab under tf, sets its sprite at native size,
            // and names it so it can be found by name.
            Image image = GameObject.Instantiate(SlotsPrefabs.image, tf);
            image.GetComponent<RectTransform>().localPosition = pos;
            image.name = name;
            image.overrideSprite = SlotsResourcesLoader.GetSprite(spritePath);
            image.SetNativeSize();
            return image;
        }

    }
}
