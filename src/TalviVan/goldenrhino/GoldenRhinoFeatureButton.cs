/*
 * Names its object FeatureButton so the normal scene controller can find and remove it. A click
 * disables the button and sets the free controller's feature flag, which opens the choose panel
 * after the current spin's animations finish.
 */
using EvviRex;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoFeatureButton : MonoBehaviour 
	{
		private Button featureBtn;

		void Start() 
		{
			gameObject.name = "FeatureButton";

			featureBtn = TranformHelper.FindTransformWithName(transform,"featureBtn").GetComponent<Button>();

			featureBtn.onClick.AddListener(()=>{
				BtnOnClick();
			});
		}

		void BtnOnClick()
		{
			featureBtn.interactable = false ;

			GameObject.Find ("BackGround").GetComponent <GoldenRhinoFreeUILogicController> ().ShowFeature(true);
		}
	}
}
