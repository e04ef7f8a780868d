/*
 * Adds the free-spin overlay for Fortune 88. Init builds the free_count prefab beside the play
 * bar's base panel and names it FreeCount, which is how the dice controller finds it to hide and
 * show. The beishu label shows the wild multiplier after a stop whose result has wild_rewards. The
 * denglong lantern shows "+N" while the session has retriggers left, refreshed on spin start, on
 * stop and by the dice controller.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;
using EvleRio;

namespace TalviVan.fortune88
{
    public class Fortune88FreeUILogicController : FreeUILogicController
    {
        GameObject free_count;
        Text beishu;
        Image denglong;
        Text count;
        protected override void Init()
        {
            base.Init();

            free_count = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/free_count"), PlayBarUIController.Instance.basePanel.transform.parent);
            free_count.name = "FreeCount";
            free_count.transform.localScale = DynamicAdaptation.GetScaleVector3(free_count.transform);
            beishu = TranformHelper.FindTransformWithName(free_count.transform, "beishu").GetComponent<Text>();
            beishu.gameObject.SetActive(false);
            denglong = TranformHelper.FindTransformWithName(free_count.transform, "denglong").GetComponent<Image>();
            count = TranformHelper.FindTransformWithName(denglong.transform, "count").GetComponent<Text>();
            denglong.gameObject.SetActive(false);

            // Pending retriggers show at once, so a count of 2 reads "+2".
            if (ThemeSession.Instance.RetriggerCount() > 0)
            {
                denglong.gameObject.SetActive(true);
                count.text = "+" + ThemeSession.Instance.RetriggerCount();
            }
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            base.OnRotationStoped(spinResult);
            if (spinResult == null)
            {
                return;
            }
            // The result is expected to be a Fortune88SpinResult, the spin-result type this
            // theme's table registers.
            Fortune88SpinResult fortune88SpinResult = spinResult as Fortune88SpinResult;

            if (fortune88SpinResult.wild_rewards)
            {
                beishu.gameObject.SetActive(true);
                beishu.text = "x" + fortune88SpinResult.wild_multiplier;
            }
            else
            {
                // Unlike the normal controller, the multiplier is hidden on a stop without wild
                // rewards rather than at spin start.
                beishu.gameObject.SetActive(false);
            }

            RefreshRetrigger();
        }

        public override void OnRotationStart()
        {
            RefreshRetrigger();
            base.OnRotationStart();
        }

        
        public override void SwitchNormalScene()
        {
            // The overlay is removed before the base switch; the normal controller's Init builds
            // its own FreeCount.
            Destroy(free_count);
            base.SwitchNormalScene();
        }

        public void RefreshRetrigger()
        {
            if (ThemeSession.Instance.RetriggerCount() > 0)
            {
                denglong.gameObject.SetActive(true);
                count.text = "+" + ThemeSession.Instance.RetriggerCount();
            }
            else
            {
                denglong.gameObject.SetActive(false);
            }
        }

    }
}
