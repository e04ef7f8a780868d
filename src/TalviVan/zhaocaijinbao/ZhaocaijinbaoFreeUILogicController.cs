/*
 * Each time the free-spin UI is enabled, it attaches a Zhaocaijinbao component if one is missing,
 * so the character and coin effects also exist in the free scene. The flag stops the jackpot bar
 * adjustment from stacking across re-enables.
 */
using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoFreeUILogicController : FreeUILogicController
    {
        private bool jackpotBarShifted = false;

        protected override void OnEnable() {
            base.OnEnable ();
            if (GetComponent<Zhaocaijinbao> () == null) {
                gameObject.AddComponent<Zhaocaijinbao> ();
            }
            if (!jackpotBarShifted) {
                GameObject go = TranformHelper.FindTransformWithName (transform, "JackpotBar").gameObject;
                // The bar is moved up 57 units only on the first enable.
                go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y + 57, 0);
                jackpotBarShifted = true;
            }
        }
    }
}
