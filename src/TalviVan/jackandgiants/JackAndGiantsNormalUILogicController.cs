/*
 * At spin start each fixed copy in the play bar's wildList slides over 1 second to its world
 * target while playing move_wild, with one wild_move sound per copy. At stop, the fixed copies are
 * destroyed before the base stop handling runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.jackandgiants
{
    public class JackAndGiantsNormalUILogicController : NormalUILogicController
    {
        //spin开始时执行移动方法
        public override void OnRotationStart()
        {
            JackAndGiantsPlayBarUIController barUI = (JackAndGiantsPlayBarUIController)JackAndGiantsPlayBarUIController.Instance;
            foreach (ItemImage itemImage in barUI.wildList.Keys)
            {
                SlotsSoundPlayer.Instance.Play("wild_move");
                iTween.MoveTo(itemImage.Image.gameObject, iTween.Hash("position", barUI.wildList[itemImage], "time", 1, "islocal", false));
                var symbolAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(itemImage.Image, "move_wild");
                var wildAnimation = (FrameAnimation)symbolAnimation;
                if (wildAnimation != null)
                {
                    wildAnimation.SetRecover(false);
                    wildAnimation.Play(1f, 0, 1);
                }
            }
            // The base spin start runs after the moves are set going, the reverse of the free-game
            // controller's order.
            base.OnRotationStart();
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            GameObject.FindObjectOfType<TopViewPort>().DestroyFixedItemImages();
            base.OnRotationStoped(spinResult);
        }
    }
}
