/*
 * On each enable, makes sure a Zhaocaijinbao component exists on this object and moves the child
 * "JackpotBar" up by 57 world units, only once.
 */
using LitJson;
using UnityEngine;

namespace TalviVan.zhaocaijinbao
{
    public class ZhaocaijinbaoNormalUILogicController : NormalUILogicController
    {
        public ZhaocaijinbaoNormalUILogicController() : base() { }

        private bool jackpotBarShifted;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (GetComponent<Zhaocaijinbao>() == null)
            {
                gameObject.AddComponent<Zhaocaijinbao>();
            }
            GameObject jackpotBar = TranformHelper.FindTransformWithName(transform, "JackpotBar").gameObject;
            // The flag stops later OnEnable calls from shifting the bar again. Only this method
            // sets it, so it stays set for the life of the component.
            if (!jackpotBarShifted)
            {
                jackpotBar.transform.position = new Vector3(jackpotBar.transform.position.x, jackpotBar.transform.position.y + 57, 0);
                jackpotBarShifted = true;
            }
        }

    }
}
