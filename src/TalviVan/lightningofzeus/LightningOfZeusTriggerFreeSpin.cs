/*
 * Shows the Lightning of Zeus free spin trigger. Start adds a fade-in to the first child and runs
 * the base start. It then wires the start button to switch to the free scene and remove the
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TalviVan.lightningofzeus
{
	public class LightningOfZeusTriggerFreeSpin : TriggerFreeSpin
	{
		protected override void Start()
		{
			transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
			base.Start();
			Init();
		}
		protected void Init()
		{
			Button btn = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
			btn.onClick.AddListener(() => { OnStartClick(); });

		}
		private  void OnStartClick()
		{
			GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
			OnDestroyTrigger();
		}
    }
}
