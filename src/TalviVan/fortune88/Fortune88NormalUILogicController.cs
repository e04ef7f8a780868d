/*
 * Gives the normal game the same FreeCount overlay used in free spins, but only its multiplier
 * label stays live. The label appears after a stop whose result has wild_rewards and is hidden
 * again when the next spin starts. The lantern and its count are looked up and hidden but not
 * kept.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.fortune88
{
    public class Fortune88NormalUILogicController : NormalUILogicController
    {

        GameObject free_count;
        Text beishu;
        protected override void Init()
        {
            base.Init();

            free_count = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/free_count"), PlayBarUIController.Instance.basePanel.transform.parent);
            free_count.name = "FreeCount";
            free_count.transform.localScale = DynamicAdaptation.GetScaleVector3(free_count.transform);
            beishu = TranformHelper.FindTransformWithName(free_count.transform, "beishu").GetComponent<Text>();
            beishu.gameObject.SetActive(false);
            Image denglong = TranformHelper.FindTransformWithName(free_count.transform, "denglong").GetComponent<Image>();
            Text count = TranformHelper.FindTransformWithName(denglong.transform, "count").GetComponent<Text>();
            denglong.gameObject.SetActive(false);
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            base.OnRotationStoped(spinResult);
            if (spinResult == null)
            {
                return;
            }
            Fortune88SpinResult fortune88SpinResult = spinResult as Fortune88SpinResult;

            if (fortune88SpinResult.wild_rewards)
            {
                beishu.gameObject.SetActive(true);
                beishu.text = "x" + fortune88SpinResult.wild_multiplier;
            }
        }
        public override void OnRotationStart()
        {
            base.OnRotationStart();

            // Hiding on start rather than on stop keeps a multiplier visible until the next spin
            // begins.
            beishu.gameObject.SetActive(false);
        }


        public override void SwitchFreeScene()
        {
            // The overlay is removed before switching; the free controller builds its own
            // FreeCount in Init.
            Destroy(free_count);
            base.SwitchFreeScene();
        }
    }
}
