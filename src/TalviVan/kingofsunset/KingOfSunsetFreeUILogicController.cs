/*
 * After each free spin stops, pops up the free_award prefab showing the result's FreeSpinCount
 * when it is above 0, and destroys it 4 seconds later through FreeAwardDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetFreeUILogicController : FreeUILogicController
    {
        private GameObject free_award;

        public override void OnRotationStoped(SpinResult spinResult)
        {
            base.OnRotationStoped(spinResult);
            // The base handling runs even for a null result; only the award is skipped.
            if(spinResult == null)
            {
                return;
            }
            if(spinResult.FreeSpinCount > 0)
            {
                free_award = GameObject.Instantiate(SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/free_award"),
                    PlayBarUIController.Instance.basePanel.transform.parent);
                
                Text text = TranformHelper.FindTransformWithName(free_award.transform, "times").GetComponent<Text>();
                text.text = spinResult.FreeSpinCount.ToString();
                Popup.Popups(free_award, 0.1f);
                StartCoroutine(FreeAwardDestroy());
            }
        }

        private IEnumerator FreeAwardDestroy()
        {
            // A scaled-time wait, so it follows Time.timeScale.
            yield return new WaitForSeconds(4f);
            GameObject.Destroy(free_award);
            StopCoroutine(FreeAwardDestroy());
        }
    }
}
