using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.rioparty{
	/// <summary>
	/// The panel where the player picks the free spins: each button "choose_N" plays N spins.
	/// </summary>
	public class RioPartyChooseFreeSpin:RioPartyTriggerFreeSpin{
		protected override void Start(){
			transform.GetChild(0).gameObject.AddComponent<ChooseFreeSpinFadeIn>();
			base.Start();
			Init();
		}

		protected override void Init(){
			foreach(Button button in GetComponentsInChildren<Button>()){
				int count;
				if(button.name.StartsWith("choose_") && int.TryParse(button.name.Substring("choose_".Length), out count)){
					button.onClick.AddListener(() => OnChoose(count));
				}
			}
		}

		/// <summary>
		/// One choice only: every button stops taking clicks before the choice is sent.
		/// </summary>
		void OnChoose(int count){
			foreach(Button button in GetComponentsInChildren<Button>()){
				button.interactable=false;
			}
			SendUserChoose(count);
		}
	}
}
