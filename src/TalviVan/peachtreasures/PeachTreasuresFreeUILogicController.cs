/*
 * Extends the free-spin scene controller for this theme. Init moves the base panel down by 15.
 * When a rotation starts, the jackpot index is reset and the fireballs go back to their cells.
 * After the reels stop, any "Fire" images in column 4, rows 0 to 3, get the result sprite and are
 * moved into the "View_2" overlay, where they stay visible over the reels. Their original cells
 * are recorded in PeachTreasures. Before free-spin settlement, every fireball is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

namespace TalviVan.peachtreasures
{
	public class PeachTreasuresFreeUILogicController : FreeUILogicController
	{
		protected override void Init()
		{
			base.Init();
			PlayingScene.Instance.ReSetPos(PlayBarUIController.Instance.basePanel.gameObject, new Vector2(0, -15));
		}

        public override void OnRotationStart()
        {
            // The index is reset before the base starts the rotation, so the jackpot player starts
            // again from the first win of the new spin.
            PeachTreasures.JackpotIndex = 0;
            PeachTreasures.PushFiresToNormal();
            base.OnRotationStart();
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            base.OnRotationStoped(spinResult);
            if (spinResult == null)
            {
                return;
            }
            // This cast requires a PeachTreasuresSpinResult. Any other SpinResult throws here.
            PeachTreasuresSpinResult peResult = (PeachTreasuresSpinResult)spinResult;
            if (peResult.fireList == null)
            {
                return;
            }
            PeachTreasures.fires = new System.Collections.Generic.List<Image>();
            PeachTreasures.parents = new System.Collections.Generic.List<Transform>();
            // Rows 0 to 3 of column 4 are the cells where the rotation unit adds fireballs named
            // "Fire".
            for (int j = 0; j < 4; j++)
            {
                Transform FireBall = TranformHelper.FindTransformWithName(RotationController.Instance.GetItemImage(4, j).Image.transform, "Fire");
                if (FireBall != null)
                {
                    // The parent is added only when a fire is found, which keeps parents[i]
                    // matched to fires[i].
                    PeachTreasures.parents.Add(RotationController.Instance.GetItemImage(4, j).Image.transform);
                    Image FireBallImage = FireBall.GetComponent<Image>();
                    FireBallImage.overrideSprite = SlotsResourcesLoader.ThemeResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/fire_ball_result");
                    // The local position is saved and put back around SetNativeSize, so the resize
                    // does not move the fire within its cell.
                    Vector3 pos = FireBallImage.transform.localPosition;
                    FireBallImage.SetNativeSize();
                    FireBallImage.transform.localPosition = pos;
                    // SetParent keeps the world position by default, so the fire stays where it is
                    // on screen while it moves under View_2.
                    FireBallImage.transform.SetParent(TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "View_2"));
                    FireBallImage.transform.SetAsLastSibling();
                    PeachTreasures.fires.Add(FireBallImage);
                }
            }
        }

        /// <summary>
        /// This method has no yield, so DestroyFires runs as soon as it is called, before the base
        /// settlement coroutine is even created.
        /// </summary>
        protected override IEnumerator SettlementFreeSpin()
        {
            PeachTreasures.DestroyFires();
            return base.SettlementFreeSpin();
        }
    }
}
