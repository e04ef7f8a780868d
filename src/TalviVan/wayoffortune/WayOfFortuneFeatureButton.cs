/*
 * Runs the feature button shown during free spins. It renames its object to FeatureButton so the
 * normal controller can find and remove it. A click disables the button and tells the free
 * controller to open the choice panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalviVan.wayoffortune
{
    public class WayOfFortuneFeatureButton:MonoBehaviour
    {

        private Button featureBtn;

        private void Start()
        {
            name = "FeatureButton";
            featureBtn = TranformHelper.FindTransformWithName(transform, "featureBtn").GetComponent<Button>();
            featureBtn.onClick.AddListener(() =>
            {
                BtnOnClick();
            });
        }


        private void BtnOnClick()
        {
            featureBtn.interactable = false;
            //Start Fetaure
            GameObject.Find("BackGround").GetComponent<WayOfFortuneFreeUILogicController>().ShowFeature(true);
        }
    }
}
