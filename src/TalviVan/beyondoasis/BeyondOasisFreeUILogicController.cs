/*
 * Drives the free-play screen for this theme. On enable it ensures a BeyondOasis component,
 * rebuilds the classic rotation containers and then draws bonus frames. Each rotation start counts
 * a respin down or clears frames, and each finished result animation lets BeyondOasis reset the
 * respin count before the base handling. Returning to the normal scene hides the respin counter.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisFreeUILogicController : FreeUILogicController
    {
        private Image bg_Red;
        private SpinResult result;
        private Transform symbol_rotation_parent;

        protected override void OnEnable()
        {
            base.OnEnable();
            GameObjectHelper.AddComponent<BeyondOasis>(gameObject, AddComponentType.OnlyOne);
            BeyondOasisClassicRotationController.Instance.DestroyContainers();
            BeyondOasisClassicRotationController.Instance.Initialize();
            BeyondOasis.instance.DrawAllFixedElectrc();
        }

        //特效之类的，加在这里
        public override void OnRotationStart()
        {
            // During a respin, one round is used up and shown before the spin; a spin that neither
            // is a respin nor triggers one clears the frames, while a triggering spin keeps them.
            if (ThemeSession.Instance.IsInRespin())
            {
                BeyondOasis.instance._ReSpinLeft--;
                BeyondOasis.instance.remaining_text.text = BeyondOasis.instance._ReSpinLeft.ToString();
            }
            else if (!ThemeSession.Instance.IsHitRespin())
            {
                BeyondOasis.instance.ClearElects();
            }
            base.OnRotationStart();
        }

        protected override void OnResultAnimationFinished(SpinResult result)
        {
            Debug.Log("FreeUIontroller  OnResultAnimationFinished");
            // The respin count is updated from this result before the base handler runs.
            BeyondOasisSpinResult beyondOasisSpinResult = (BeyondOasisSpinResult)result;
            //重置ReSpin的次数
            BeyondOasis.instance.ResetRespinCount(beyondOasisSpinResult);
            base.OnResultAnimationFinished(result);
        }

        /// <summary>
        /// Shows the extra free spin count in a popup on the base panel for two seconds, then
        /// destroys it; nothing shows when the count is zero.
        /// </summary>
        private IEnumerator ShowExtraFree(BeyondOasisSpinResult spinResult)
        {
            if (spinResult.FreeSpinCount > 0)
            {
                GameObject extraFree = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(BeyondOasis.instance.path + "/prefabs/extra_trigger_free"), PlayBarUIController.Instance.basePanel.transform);
                Text text = TranformHelper.FindTransformWithName(extraFree.transform, "count").GetComponent<Text>();
                text.text = spinResult.FreeSpinCount.ToString();
                Popup.Popups(extraFree, 0.3f, 0f);
                yield return new WaitForSeconds(2f);
                GameObject.Destroy(extraFree);
            }
        }

        public override void SwitchNormalScene()
        {
            BeyondOasis.instance.ReMaining.SetActive(false);
            base.SwitchNormalScene();
        }
    }
}
