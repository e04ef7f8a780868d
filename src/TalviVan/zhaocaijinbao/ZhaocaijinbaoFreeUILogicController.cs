using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    /// <summary>
    /// Free-spin controller that makes sure the character panel exists and shifts the jackpot bar.
    /// </summary>
    public class ZhaocaijinbaoFreeUILogicController : FreeUILogicController
    {
        protected override void OnEnable() {
            base.OnEnable ();
            if (GetComponent<Zhaocaijinbao> () == null) {
                gameObject.AddComponent<Zhaocaijinbao> ();
            }
            GameObject go = TranformHelper.FindTransformWithName (transform, "JackpotBar").gameObject;
            // This runs on every enable, so the bar moves up another 57 units each time.
            go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y + 57, 0);
        }
    }
}
