/*
 * Runs the free-spin choice screen with five buttons, one for each count in chooseCount, each
 * found by the name "Btn_freespin_" plus its count. A click locks every button and sends the
 * chosen count to the server through SendUserChoose. A fade-in component is added to the first
 * child before the base Start runs.
 */
using PritaTra;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.godofwealth
{
    public class GodOfWealthTriggerFreeSpin : TriggerFreeSpin
    {
        private int[] chooseCount = { 5, 8, 10, 15, 20 };
        public GodOfWealthTriggerFreeSpin()
        {

        }

        protected override void Start()
        {
            this.transform.GetChild(0).gameObject.AddComponent<ChooseFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            // The foreach variable is a new variable in each iteration, so each listener keeps its
            // own count.
            foreach (int count in chooseCount)
            {
                Button temp = TranformHelper.FindTransformWithName(transform, "Btn_freespin_" + count).GetComponent<Button>();
                temp.onClick.AddListener(() => { BtnOnClick(count); });
            }
        }


        /// <summary>
        /// The chosen button has its component disabled, so it keeps its normal look, while the
        /// others are made non-interactable. Either way, no second choice can be sent.
        /// </summary>
        private void BtnOnClick(int Count)
        {
            foreach (int count in chooseCount)
            {
                if(count == Count)
                {
                    TranformHelper.FindTransformWithName(transform, "Btn_freespin_" + count).GetComponent<Button>().enabled = false;
                }
                else
                {
                    TranformHelper.FindTransformWithName(transform, "Btn_freespin_" + count).GetComponent<Button>().interactable = false;
                }
            }
            SendUserChoose(Count);

        }
     }
}
