/*
 * Runs the Cleo Queen free-spin trigger panel and hides the "playPlane" object of the play bar's
 * base panel while it is shown. Start adds a fade-in to the first child before base.Start, then
 * Init wires the "start" button. A click switches to the free scene, shows playPlane again if it
 * was found, and destroys the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;

namespace TalviVan.cleoqueen{
public class CleoQueenTriggerFreeSpin : TriggerFreeSpin
{
    private Transform playPlane;
    protected override void Start()
    {
        transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
        base.Start();
        Init();
    }

    protected void Init()
    {
        var button = TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>();
        button.onClick.AddListener(delegate ()
        {
            OnStartClick();
        });

        playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "playPlane");
        if (playPlane!=null)
        {
            playPlane.gameObject.SetActive(false);
        }
    }



    private void OnStartClick()
    {
        GameObject.Find("BackGround").GetComponent<UILogicController>().SwitchFreeScene();
        if (playPlane != null)
        {
            playPlane.gameObject.SetActive(true);
        }
        OnDestroyTrigger();
    }
}
}
