/*
 * Extends the normal-scene controller for this theme. Init moves the base panel down by 15. When a
 * rotation starts, the jackpot index is reset and the fireballs go back to their cells. After the
 * reels stop, the "Fire" images in column 4, rows 0 to 3, get the result sprite and are moved
 * under the "View_2" overlay. Their original cells are recorded so that a later PushFiresToNormal
 * can return them. Any exception while collecting them is logged, not thrown. Before the free-spin
 * trigger panel appears, the fireballs are destroyed so they do not carry over into the free
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TalviVan.peachtreasures
{
    public class PeachTreasuresNormalUILogicController : NormalUILogicController
    {

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void Init()
        {
            base.Init();
            PlayingScene.Instance.ReSetPos(PlayBarUIController.Instance.basePanel.gameObject, new Vector2(0, -15));
        }

        public override void OnRotationStart()
        {
            // The index is reset before the base starts the rotation, so jackpot playback for the
            // new spin begins at its first win.
            PeachTreasures.JackpotIndex = 0;
            PeachTreasures.PushFiresToNormal();
            base.OnRotationStart();
        }

		public override void OnRotationStoped(SpinResult spinResult)
        {
            // The base handling runs first, so the fire collection happens after it and cannot
            // keep it from running.
            base.OnRotationStoped(spinResult);
            try
            {
                if (spinResult == null)
                {
                    return;
                }
                // A SpinResult of another type throws here, and the catch below logs it.
                PeachTreasuresSpinResult peResult = (PeachTreasuresSpinResult)spinResult;
                if (peResult.fireList == null)
                {
                    return;
                }
                // New lists start here, and fires and parents are filled in step so each fire's
                // index matches its cell.
                PeachTreasures.fires = new System.Collections.Generic.List<Image>();
                PeachTreasures.parents = new System.Collections.Generic.List<Transform>();
                for (int j = 0; j < 4; j++)
                {
                    Transform FireBall = TranformHelper.FindTransformWithName(RotationController.Instance.GetItemImage(4, j).Image.transform, "Fire");
                    if (FireBall != null)
                    {
                        // The cell is recorded before the fire is moved out of it, so
                        // PushFiresToNormal can put the fire back.
                        PeachTreasures.parents.Add(RotationController.Instance.GetItemImage(4, j).Image.transform);
                        Image FireBallImage = FireBall.GetComponent<Image>();
                        FireBallImage.overrideSprite = SlotsResourcesLoader.ThemeResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/jackpot/fire_ball_result");
                        // The position is saved and put back so that SetNativeSize leaves the fire
                        // where it was placed.
                        Vector3 pos = FireBallImage.transform.localPosition;
                        FireBallImage.SetNativeSize();
                        FireBallImage.transform.localPosition = pos;
                        // SetParent keeps the world position by default, so the fire does not move
                        // on screen as it joins View_2.
                        FireBallImage.transform.SetParent(TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "View_2"));
                        FireBallImage.transform.SetAsLastSibling();
                        PeachTreasures.fires.Add(FireBallImage);
                    }
                }

            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        protected override void ShowFreeTriggerPanel(SpinResult result)
        {
            // Destroying the fires here also replaces both shared lists, so the free scene starts
            // with no fires.
            PeachTreasures.DestroyFires();
            base.ShowFreeTriggerPanel(result);
        }
    }
}
