/*
 * Hooks the theme's reel and respin state into the normal spin flow. On enable it makes sure a
 * BeyondOasis component exists, rebuilds the rotation containers and redraws the fixed electric
 * elements. Each spin start either counts down the remaining respins or clears the elements. Each
 * finished result animation resets the respin count from the theme's spin result.
 */
namespace TalviVan.beyondoasis
{
    using UnityEngine;

    public class BeyondOasisNormalUILogicController : NormalUILogicController
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            // The bool cast uses Unity's object test, so a missing component and a destroyed one
            // both count as absent.
            if (!(bool)this.transform.GetComponent<BeyondOasis>())
            {
                this.gameObject.AddComponent<BeyondOasis>();
            }
            // Old containers are destroyed before Initialize builds new ones.
            BeyondOasisClassicRotationController.Instance.DestroyContainers();
            BeyondOasisClassicRotationController.Instance.Initialize();
            BeyondOasis.instance.DrawAllFixedElectrc();
        }

        public override void OnRotationStart()
        {
            Debug.Log("开始旋转 ThemeSession.Instance.IsInRespin():" + ThemeSession.Instance.IsInRespin());
            if (ThemeSession.Instance.IsInRespin())
            {
                BeyondOasis.instance._ReSpinLeft--;
                BeyondOasis.instance.remaining_text.text = BeyondOasis.instance._ReSpinLeft.ToString();
            }
            else if (!ThemeSession.Instance.IsHitRespin())
            {
                // Outside respin, the elements are cleared unless this spin triggers respin.
                BeyondOasis.instance.ClearElects();
            }
            base.OnRotationStart();
        }
        protected override void OnResultAnimationFinished(SpinResult result)
        {

            // The cast throws if the result is not a BeyondOasisSpinResult.
            BeyondOasisSpinResult spinResult = (BeyondOasisSpinResult)result;
            BeyondOasis.instance.ResetRespinCount(spinResult);
            base.OnResultAnimationFinished(result);
        }
    }
}
