using LitJson;
using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoNormalUILogicController : NormalUILogicController
    {
        public ZhaocaijinbaoNormalUILogicController() : base() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (GetComponent<Zhaocaijinbao>() == null)
            {
                gameObject.AddComponent<Zhaocaijinbao>();
            }
            GameObject jackpotBar = TranformHelper.FindTransformWithName(transform, "JackpotBar").gameObject;
            jackpotBar.transform.position = new Vector3(jackpotBar.transform.position.x, jackpotBar.transform.position.y + 57, 0);
        }

    }
}
