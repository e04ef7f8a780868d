/*
 * Hosts the daily bonus popup. It labels the wheel's prizes and polls BonusSpinCtrl each frame for
 * SPIN_STOPED. It then slides the wheel aside and brings in the WinResultCtrl panel. After collect
 * calls EndAnimationWhenClickCollection, iTween completion callbacks shrink and fade the wheel,
 * check promotions, free the popup's asset bundle and destroy this object.
 */
using System.Collections;
using System.Collections.Generic;
using PritaTra;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusCtrl : MonoBehaviour
{
    public BonusSpinCtrl bonus;
	public WinResultCtrl result;
	Text[] texts;
	public iTween.EaseType easyType;
	#region 生命周期

	void Awake()
	{
        bonus.gameObject.SetActive(true);
        result.gameObject.SetActive(false);
		texts = bonus.GetComponentsInChildren<Text>();


	}

	void Start()
	{
        InitDailyBonus();
	}

	void Update()
	{
		if (bonus.SPIN_STATUS == BONUS_STATUS.SPIN_STOPED)
		{
			// Moving straight to SPIN_OVER makes AnimationEnd run once.
			AnimationEnd();
			bonus.SPIN_STATUS = BONUS_STATUS.SPIN_OVER;
		}
	}


	#endregion

	void InitDailyBonus()
	{
		for (int i = 0; i < texts.Length; i++)
		{
			// Labels pair with config entries by child order; a value of 25000 shows as 25K.
			texts[i].text = string.Format("{0:N0}K", EvleRio.UserData.wheelData.GetConfig()[i] / 1000);
		}

		iTween.ScaleTo(bonus.gameObject, iTween.Hash("speed", 1f , "easyType", easyType, "scale", new Vector3(1f, 1f, 1f)));
	}

	void AnimationEnd()
	{
		bonus.ShowBonusResult();
		StartCoroutine(ResultActive());
        // The result panel starts sliding now but is activated after 0.5 s by ResultActive, in
        // step with the wheel's 0.5 s delay.
        iTween.MoveTo(bonus.gameObject, iTween.Hash("x", -230, "isLocal", true, "delay", 0.5f, "time", 0.6f));
        iTween.MoveTo(result.gameObject, iTween.Hash("x", 130, "isLocal", true, "time", 0.6f));

	}
	IEnumerator ResultActive()
	{
		yield return new WaitForSeconds(0.5f);
		result.gameObject.SetActive(true);
		BaseSoundPlayer.Instance.PlayDaliyBonusReward();
	}

	/// <summary>
	/// 单击收集按钮调用
	/// </summary>
	public void EndAnimationWhenClickCollection()
	{
        // All three tweens wait 2 s; when the result panel's move ends, DestroyResult is called on
        // this object.
        iTween.MoveTo(result.gameObject, iTween.Hash("x", 0f, "isLocal", true, "delay", 2f, "time", 0.5f, "oncomplete", "DestroyResult", "oncompleteparams", "end", "oncompletetarget", gameObject));
        iTween.ScaleTo(result.gameObject, iTween.Hash("x", 0f, "isLocal", true, "delay", 2f, "time", 0.4f));

        iTween.MoveTo(bonus.gameObject, iTween.Hash("x", 0f, "isLocal", true, "delay", 2f, "time", 0.4f));
	}

    void DestroyResult()
    {
        iTween.ScaleTo(bonus.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "z", 1, "isLocal", true, "delay", 0.5f, "time", 0.5f, "oncomplete", "CreateBonus", "oncompletetarget", gameObject));
        // Fade and shrink run together over 0.5 s, and only the scale tween's completion calls
        // CreateBonus.
        iTween.ValueTo(bonus.gameObject, iTween.Hash("from", 1f, "to", 0f, "delay", 0.5f, "time", 0.5f, "onupdate", "OnDailyBonusFadeOut", "onupdatetarget", gameObject));

    }

    void OnDailyBonusFadeOut(float alph)
    {
        // The same alpha goes to this object's Image and to every Image under the wheel.
        Image image = transform.GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, alph);
        var items = bonus.transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].color = new Color(items[i].color.r, items[i].color.g, items[i].color.b, alph);
        }    
    }

    void CreateBonus()
    { 
        if (GameManager.login_lobby == 0)
        {
            //本次运行为第一次进入lobby
            ProductPromotion.GetInstance().CheckPromotion("first_enter_lobby");
        }
        else
        {
            ProductPromotion.GetInstance().CheckPromotion("back_to_lobby");
        }
        TalviVan.ResourcesLoader.ClearAssetBundleLoader(BundleType.lobby_dailybonus);
        GameObject.Destroy(this.gameObject);
    }
}
