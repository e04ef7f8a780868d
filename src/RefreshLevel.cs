/*
 * Shows the user's level on Start. It finds the text, fill image and bar children, attaches a
 * level particle effect to the bar, writes the level number and then animates the fill.
 */
using UnityEngine;
using UnityEngine.UI;
using TalviVan;
using EvleRio;

/// <summary>
/// 刷新Level
/// </summary>
public class RefreshLevel : MonoBehaviour {

    private Text level_text;
    private Image level_process;
    private Transform level_bar;
    private int level = 0;

    private void Start()
    {
        level_text = TranformHelper.FindTransformWithName(transform, "lev_text").GetComponent<Text>();
        level_process = TranformHelper.FindTransformWithName(transform, "lev_process").GetComponent<Image>();
        level_bar = TranformHelper.FindTransformWithName(transform, "lev_bar");
        ParticleManager.AddParticle(ParticleManager.level, level_bar).Play();
        level = UserData.user.GetUserLevel();
        level_text.text = level.ToString();
        RefreshLevelText();
    }

    private void RefreshLevelText()
    {
        // iTween calls ChangeProcess by name on each update, tweening from 1 to the level percent
        // over 0.5 seconds. The bar therefore drains from full to, for example, 0.4, and renaming
        // ChangeProcess breaks the animation.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", UserData.user.GetUserLevelPercent(), "time", 0.5f, "onupdate", "ChangeProcess", "onupdatetarget", gameObject));
    }

    private void ChangeProcess(float value)
    {
        level_process.fillAmount = value;
    }
}
