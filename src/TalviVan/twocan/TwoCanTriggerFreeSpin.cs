/*
 * Runs the free-spin trigger panel. Start shows the session's FreeSpinCount in the times label,
 * adds a fade-in to the first child, then wires the start button. Pressing it switches the
 * BackGround controller to the free scene and removes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.twocan
{
    public class TwoCanTriggerFreeSpin : TriggerFreeSpin {

        protected override void Start()
        {
            Text freeCountText = TranformHelper.FindTransformWithName(transform, "times").GetComponent<Text>();
            freeCountText.text = ThemeSession.Instance.FreeSpinCount().ToString();
            Debug.Log("freespin_count:" +
                    freeCountText + "     ThemeSession.Instance.FreeSpinCount:" + ThemeSession.Instance.FreeSpinCount());
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            try
            {
                Button btn_start = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();  
                btn_start.onClick.AddListener(delegate() {
                    OnStartClick();
                });
            }catch(Exception e)
            {
                // If the start button cannot be found or wired, the free scene is entered at once,
                // so play does not stop on the panel.
                Debug.LogError(e);
                OnStartClick();
            }
        }

        private void OnStartClick()
        {
            GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
            OnDestroyTrigger();
        }
    }
}
