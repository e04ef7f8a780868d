/*
 * Free-spin trigger popup. On Start it moves the "bg" child to the theme UI offset, adds a fade-in
 * counter to its first child and runs the base start. It then wires the "start" button to switch
 * the "BackGround" logic controller to the free scene and tear the trigger down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// 入免费游戏动画控制器
    /// </summary>
    public class SheDevilFastTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            var bf = TranformHelper.FindTransformWithName(this.transform, "bg");
            bf.localPosition = new Vector3(ThemeConfigPool.GetCurrentConfig().UI.offset_x, ThemeConfigPool.GetCurrentConfig().UI.offset_y);
            // The component is added before base.Start runs.
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }
        protected void Init()
        {
            Button startButton = TranformHelper
               .FindTransformWithName(this.transform, "start")
               .GetComponent<Button>();

            // Each Init call adds one more listener to the button.
            startButton.onClick.AddListener(() =>
            {
                OnStartClick();
            });
        }

        private void OnStartClick()
        {
            // The scene switch happens before the trigger is destroyed.
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            this.OnDestroyTrigger();
        }
    }
}
