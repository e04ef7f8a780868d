/*
 * Free spin screen logic for this theme. Init lowers the play bar panel once and hides its top
 * text, and OnEnable makes sure a LionDance component is present before the fixed electric effects
 * are drawn. Each rotation start either counts down the respin counter or clears the electric
 * effects. Each finished result animation lets LionDance recompute the respin count before the
 * base handling runs.
 */
using PritaTra;
using EvleRio;
using System.Collections;
using TalviVan.liondance;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.liondance
{
/// <summary>
/// free时期的逻辑.
/// </summary>
public class LionDanceFreeUILogicController : FreeUILogicController
{
    private LionDance lion_dance;
    private SpinResult result;
    private bool isShowTotalWin;
    protected override void Init()
    {
        base.Init();
        // The -5 check stops the shift from repeating: with a position percentage of 1, a panel at
        // y 0 moves to -30, and a later Init leaves it there.
        if (PlayBarUIController.Instance.basePanel.transform.localPosition.y >= -5f)
        {
            PlayBarUIController.Instance.basePanel.transform.localPosition = new Vector3(PlayBarUIController.Instance.basePanel.transform.localPosition.x, PlayBarUIController.Instance.basePanel.transform.localPosition.y - 30f * DynamicAdaptation.GetPositionPercentage(transform), PlayBarUIController.Instance.basePanel.transform.localPosition.z);
        }
        PlayBarUIController.Instance.topText.gameObject.SetActive(value: false);
    }

    protected override void OnEnable()
    {
        // The component is added before base.OnEnable runs and before LionDance.instance is used.
        if (!(bool)transform.GetComponent<LionDance>())
        {
            gameObject.AddComponent<LionDance>();
        }

        base.OnEnable();
        LionDance.instance.DrawAllFixedElectrc();
    }

    public override void OnRotationStart()
    {
        // In a respin, the remaining count is decremented and shown before the base starts the
        // spin. If this is neither a respin nor a spin that hits one, the electric effects are
        // cleared instead.
        if (ThemeSession.Instance.IsInRespin())
        {
            LionDance.instance._ReSpinLeft--;
            LionDance.instance.remaining_text.text = (LionDance.instance)._ReSpinLeft.ToString();
        }
        else  if(!ThemeSession.Instance.IsHitRespin())
        {
            LionDance.instance.ClearElects();
        }
        
        base.OnRotationStart();
    }

    protected override void OnResultAnimationFinished(SpinResult result)
    {
        LionDanceSpinResult spinResult = (LionDanceSpinResult)result;
        LionDance.instance.ResetRespinCount(spinResult);
        base.OnResultAnimationFinished(result);
    }

    /// <summary>
    /// 额外游戏界面
    /// </summary>
    /// <param name="spinResult"></param>
    /// <returns></returns>
    IEnumerator ShowExtraFree(LionDanceSpinResult spinResult)
    {
        // Coroutine that shows the extra free spin popup with its count only when FreeSpinCount is
        // above 0, keeps it up for 2 seconds, then destroys it.
        if (spinResult.FreeSpinCount > 0)
        {
            GameObject freeObj = Instantiate(SlotsResourcesLoader.GetGameObject(LionDance.instance.path + "/prefabs/extra_trigger_free"), PlayBarUIController.Instance.basePanel.transform);
            var count = TranformHelper.FindTransformWithName(freeObj.transform, "count").GetComponent<Text>();
            count.text = spinResult.FreeSpinCount.ToString();
            Popup.Popups(freeObj, .3f, 0);
            yield return new WaitForSeconds(2);
            Destroy(freeObj);
        }
    }

    public override void SwitchNormalScene()
    {
        // The remaining-respin display is hidden before switching back to the normal scene.
        LionDance.instance.ReMaining.gameObject.SetActive(false);
        base.SwitchNormalScene();
    }
}
}
