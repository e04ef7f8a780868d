/*
 * Runs the liondance free-spin pick screen. Init reads wild_count and free_count from the current
 * free spin's extra data, hooks every child button and starts the pop-in animation. Picking a
 * button reveals the real award under it and locks the other. The other button is then filled with
 * a random display award. After that, the retrigger is recorded and the game switches to the free
 * scene.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using Spine.Unity;

namespace TalviVan.liondance
{
    public class LionDanceTriggerFreeSpin : TriggerFreeSpin
    {
        /// <summary>
        /// Child Buttons in hierarchy order. GetAnotherButton takes the first one whose name
        /// differs from the clicked one.
        /// </summary>
        Button[] buttons;
        private int wild_count;
        private int free_count;
        /// <summary>
        /// These tables are for display on the unpicked card only. The indices are drawn
        /// separately, so for example free_times[1]=9 can pair with wild_nums[2]=200.
        /// </summary>
        private int[] free_times = { 5, 9, 15 };
        private int[] wild_nums = { 25, 100, 200 };
        protected override void Start()
        {
            LionDance.instance.ClearElects();
            base.Start();
            Init();
        }
        protected override void Init()
        {
            wild_count = JsonUtil.GetInt(ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinExtraData(), "wild_count");
            free_count = JsonUtil.GetInt(ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinExtraData(), "free_count");

            buttons = transform.GetComponentsInChildren<Button>();

            foreach (var btn in buttons)
            {
                // The foreach variable is fresh on each pass, so each listener gets its own
                // button.
                btn.onClick.AddListener(() => { OnButtonClick(btn); });
            }
            try{
                StartCoroutine(ShowFreeSpinTrigger());
            }catch(System.Exception e){
                Debug.LogError("lion dance trigger free spin!  " + e);
            }
        }

        IEnumerator ShowFreeSpinTrigger()
        {
            SkeletonGraphic[] skeletons = transform.GetComponentsInChildren<SkeletonGraphic>();
            foreach (var item in skeletons)
            {
                // When the platform helper returns true, each skeleton's shader is swapped to the
                // premultiplied-alpha SkeletonGraphic shader.
                if (PlatformHelper.GetPlatformHelper().Platform())
                {
                    item.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
                }
            }
            var easyType = iTween.EaseType.easeOutBounce;
            Transform bg = TranformHelper.FindTransformWithName(transform, "bg");
            bg.gameObject.AddComponent<PopUp>().InitPop(true);
            yield return new WaitForSeconds(1);

            Image[] games = bg.GetComponentsInChildren<Image>();

            // Each Image under bg bounces to the adapted screen scale, 0.3 s apart.
            Vector3 targetScale = new Vector3(DynamicAdaptation.GetScalePercentageX(transform), DynamicAdaptation.GetScalePercentageY(transform), 0);
            foreach (var game in games)
            {
                if (game != null)
                {
                    iTween.ScaleTo(game.gameObject, iTween.Hash("speed", 4f, "easeType", easyType, "scale", targetScale));
                }
                yield return new WaitForSeconds(0.3f);
            }
        }
        private void OnButtonClick(Button btn)
        {

            StartCoroutine(ShowSelectResult(btn));
        }

        IEnumerator ShowSelectResult(Button btn_click)
        {
            // The picked button's component is disabled and the other is made non-interactable, so
            // neither can fire again. If GetAnotherButton finds no other name, btn is null and the
            // next line throws.
            btn_click.enabled = false;
            Button btn = GetAnotherButton(btn_click);
            btn.interactable = false;
            yield return new WaitForSeconds(0.5f);
            Transform select = btn_click.transform.GetChild(0);
            Destroy(select.gameObject);

            // A free_count of 1 shows the elect_feature prefab. Any other non-zero count shows
            // that count with wild_count, and 0 shows nothing.
            if (free_count == 1)
            {
                GameObject obj_free = Instantiate(SlotsResourcesLoader.GetGameObject(LionDance.instance.path + "/prefabs__elect_feature"), btn_click.transform);
            }
            else if (free_count != 0)
            {
                CreatFreeRandom(free_count, wild_count, btn_click);
            }
            yield return new WaitForSeconds(1);


            Transform select_1 = btn.transform.GetChild(0);
            Destroy(select_1.gameObject);


           


            // The integer Random.Range excludes its maximum, so type is 0 or 1, giving an even
            // chance of the feature prefab.
            int type = UnityEngine.Random.Range(0, 2);
            if (type == 0)
            {
                GameObject obj_free = Instantiate(SlotsResourcesLoader.GetGameObject(LionDance.instance.path + "/prefabs__elect_feature"), btn.transform);
            }
            else
            {
                int time = UnityEngine.Random.Range(0, 3);
                int num = UnityEngine.Random.Range(0, 3);
                CreatFreeRandom(free_times[time], wild_nums[num], btn);
            }
            yield return new WaitForSeconds(2);
            // The retrigger uses free_count from the extra data whatever was shown. The scene then
            // switches via the BackGround object's controller, and the trigger is destroyed.
            ThemeSession.Instance.UpdateRetriggerFreeSpin(ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId(), free_count);
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
        void CreatFreeRandom(int time, int num, Button btn)
        {
            // The prefab must contain Text children named free_times and wild_num.
            GameObject free_random = Instantiate(SlotsResourcesLoader.GetGameObject(LionDance.instance.path + "/prefabs__free_random"), btn.transform);
            Text text_time = TranformHelper.FindTransformWithName(free_random.transform, "free_times").GetComponent<Text>();
            Text text_num = TranformHelper.FindTransformWithName(free_random.transform, "wild_num").GetComponent<Text>();
            text_time.text = time.ToString();
            text_num.text = num.ToString();
        }
        private Button GetAnotherButton(Button btn)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].name != btn.name)
                {
                    return buttons[i];
                }
            }
            return null;
        }

    }

}
