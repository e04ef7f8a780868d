/*
 * Shows the bonus breakdown after the spin. Wheel, return and level bonuses count up one after
 * another, each added into the you-win total, while the day and level bars fill and bold their
 * milestone labels. Each step's iTween oncomplete callback starts the next, and every callback
 * returns early once isCollect is set. Collect stops all tweens on this object and its children,
 * writes final values at once, flies coins and tells DailyBonusCtrl to close the popup.
 */
using System.Collections;
using System.Collections.Generic;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;
using EvleRio;

public class WinResultCtrl : MonoBehaviour
{
    public Image dailyProcess;
    public Image levelProcess;
	//页面所有text
	Text[] texts;
	//daily_bonus文本
	Text level;
	Text calender;//级别
	Text youWin;
    Text spinBonus;
    Text returnBonus;
    Text levelBonus;

    public GameObject calenderParent;
    public GameObject levelParent;
    Text[] canlenders;
    Text[] levels;
	Button collect_btn;
	public Transform user_coins;//钻石坐标

	DailyBonusCtrl dailyBonusCtrl;

	/// <summary>
	/// Once true, late completion callbacks stop the count-up chain, so the values written by
	/// ShowAllData stay.
	/// </summary>
	bool isCollect = false; //是否点击

	#region 常量
	const float ANIMATION_TIME = 1f;//页面动画时间
	const float ANIMATION_DELAY = 0.5f;//页面动画延时
	#endregion

	#region 生命周期

	void Start()
	{
		dailyBonusCtrl = transform.parent.GetComponent<DailyBonusCtrl>();

		collect_btn = GetComponentInChildren<Button>();
		collect_btn.onClick.AddListener(delegate { OnCollectionButtonClick(collect_btn); });

		// Must be filled before HoldText, which searches it by name.
		texts = GetComponentsInChildren<Text>();
		HoldText();
		InitText();

		// Only the bar callbacks read these arrays, and they start after tween delays, so
		// assigning them after InitText is in time.
		canlenders = calenderParent.transform.GetComponentsInChildren<Text>();
		levels = levelParent.transform.GetComponentsInChildren<Text>();

		user_coins = TranformHelper.FindTransformWithName(transform.root, "coin");
	}

	void HoldText()
	{
		level = GetText("level");
		calender = GetText("calender");
		youWin = GetText("you_win");

        spinBonus = GetText("spin_bouns");
        returnBonus = GetText("return_bouns");
        levelBonus = GetText("level_bonus");

	}

	void InitText()
	{
		level.text = EvleRio.UserData.wheelData.GetLevel().ToString();
		calender.text = EvleRio.UserData.wheelData.GetCalender().ToString();

        returnBonus.text = "0";
        levelBonus.text = "0";
		youWin.text = "0";

        dailyProcess.fillAmount = 0;
        levelProcess.fillAmount = 0;
        Debug.LogFormat("level.text:{0},calender.text:{1}",level.text, calender.text);

        // First link: after 0.5 s, counts youWin from 0 to the wheel bonus over 1 s, then calls
        // SpinEndCaLLBack.
        iTween.ValueTo(spinBonus.gameObject, iTween.Hash("name", "spinbonus", "from", 0, "to", (float)EvleRio.UserData.wheelData.GetWheelBonusWin(), "delay", ANIMATION_DELAY, "time", ANIMATION_TIME, "onupdate", "ShowSpinBonus", "onupdatetarget", gameObject,
                                                  "oncomplete", "SpinEndCaLLBack", "oncompleteparams", "end", "oncompletetarget", gameObject));
	}//初始化数据
    void ShowSpinBonus(float value)
    {
        youWin.text = string.Format("{0:0,0}", (int)value);
    }
    void SpinEndCaLLBack()
    {
		if (isCollect) return;
        // Writes the final spin bonus, starts the day bar and queues the return bonus count-up at
        // once, so both run together.
        spinBonus.text = string.Format("{0:0,0}", EvleRio.UserData.wheelData.GetWheelBonusWin());
        iTween.ValueTo(dailyProcess.gameObject, iTween.Hash("name", "dailybonus", "from", 0, "to", GetDailyPercent(EvleRio.UserData.wheelData.GetCalender()), "delay", ANIMATION_DELAY, "time", ANIMATION_TIME, "onupdate", "ShowDailyProcess", "onupdatetarget", gameObject));
        ShowDailyEnd();
    }
	/// <summary>
	/// Waits the given seconds, then writes value, grouped with thousands separators when isFormat
	/// is set.
	/// </summary>
	IEnumerator SetText(int value, Text text, float time,bool isFormat)
	{
		yield return new WaitForSeconds(time);
		if (isFormat)
			text.text = string.Format("{0:0,0}", value);
		else
			text.text = value.ToString();
	}

    void ShowDailyProcess(float daily)
    {
        dailyProcess.fillAmount = daily;
        ShowDailyTextAni(GetDailyIndex(daily));
    }

    int GetDailyIndex(float daily)
    {
        int i = 0;
        // Turns bar fill into the last day label to bold, on a bar of 5.5 equal segments; a fill
        // of 3/5.5 falls in [3/5.5, 4/5.5) and gives 2, and anything below 2/5.5 gives 0.
        if (daily >= 1 / 5.5f && daily < 2 / 5.5f)
        {
            i = 0;
        }
        else if (daily >= 2 / 5.5f && daily < 3 / 5.5f)
        {
            i = 1;
        }
        else if (daily >= 3 / 5.5f && daily < 4 / 5.5f)
        {
            i = 2;
        }
        else if (daily >= 4 / 5.5f && daily < 5 / 5.5f)
        {
            i = 3;
        }
        else if (daily >= 5 / 5.5f)
        {
            i = 4;
        }
        return i;
    }

    void ShowDailyTextAni(int index)
    {

        for (int i = 0; i < canlenders.Length; i++)
        {
            // Bolds each label up to and including index; labels are never un-bolded.
            if (i <=index)
            {
                canlenders[i].fontStyle = FontStyle.Bold;
            }
        }
    }

    float GetDailyPercent(int daily)
    {
        // Days 1, 5, 10, 15, 25 and 30 land on 1, 2, 3, 4, 5 and 5.5 segments of 70/385; day 10
        // gives (140 + 140 - 70) / 385 = 3/5.5, day 7 gives 168/385. Days below 1 log an error and
        // return 0.
        if (daily == 1)
        {
            return 1 / 5.5f;
        }
        else if (daily > 1 && daily <= 5)
        {
            return (1 / 5.5f + 70f * (daily - 1f) / 4f / 385f);
        }
        else if (daily > 5 && daily <= 10)
        {
            return (140f + 14 * daily - 70f) / 385f;
        }
        else if (daily > 10 && daily <= 15)
        {
            return (210f + 14 * daily - 140f) / 385f;
        }
        else if (daily > 15 && daily <= 25)
        {
            return (280f + 7 * daily - 105f) / 385f;
        }
        else if (daily > 25 && daily <= 30)
        {
            return (350f + 7 * daily - 175f) / 385f;
        }
        else if (daily > 30)
        {
            return 1;
        }
        Debug.LogError("请核对登陆天数，当前登陆天数不在范围");
        return 0;
    }

    void ShowDailyEnd()
    {
		if (isCollect) return;
        iTween.ValueTo(returnBonus.gameObject, iTween.Hash("name", "dailybonusyouwin", "from", 0, "to", (float)EvleRio.UserData.wheelData.GetReturnBonusWin(), "delay", ANIMATION_DELAY, "time", ANIMATION_TIME, "onupdate", "ShowReturnBonus", "onupdatetarget", gameObject,
                                                        "oncomplete", "ReturnBonus", "oncompleteparams", "end", "oncompletetarget", gameObject));
    }

    void ShowReturnBonus(float value)
    {
        // Running total: the return bonus so far plus the full wheel bonus.
        youWin.text = string.Format("{0:0,0}", (int)value + EvleRio.UserData.wheelData.GetWheelBonusWin());
    }
    void ReturnBonus()
    {
		if (isCollect) return;
        // Starts the level bar and the level bonus count-up together, as SpinEndCaLLBack does for
        // the day bar.
        returnBonus.text = string.Format("{0:0,0}", EvleRio.UserData.wheelData.GetReturnBonusWin());
        Debug.Log("当前等级为：" + EvleRio.UserData.wheelData.GetLevel());
        Debug.Log("获取等级进度：" + GetLevelPercent(EvleRio.UserData.wheelData.GetLevel()));
        iTween.ValueTo(levelProcess.gameObject, iTween.Hash("name", "levelbonus", "from", 0, "to", GetLevelPercent(EvleRio.UserData.wheelData.GetLevel()), "delay", ANIMATION_DELAY, "time", ANIMATION_TIME, "onupdate", "ShowLevelProcess", "onupdatetarget", gameObject));


        ShowLevelEnd();
    }

    void ShowLevelProcess(float level)
    {
        int index = 0;
        levelProcess.fillAmount = level;
        // Counts the segment boundaries crossed, 0 to 5, and passes one less as the label index,
        // so below 1/5.5 nothing is bolded; a fill of 0.45 gives 2 and bolds labels 0 and 1.
        if (level >= 1 / 5.5f && level < 2 / 5.5f)
        {
            index = 1;
        }
        else if (level >= 2 / 5.5f && level < 3 / 5.5f)
        {
            index = 2;
        }
        else if (level >= 3 / 5.5f && level < 4 / 5.5f)
        {
            index = 3;
        }
        else if (level >= 4 / 5.5f && level < 5 / 5.5f)
        {
            index = 4;
        }
        else if (level >= 5 / 5.5f)
        {
            index = 5;
        }
        ShowLevelTextAni(index - 1);
    }

    void ShowLevelTextAni(int index)
    {
        for (int i = 0; i < canlenders.Length; i++)
        {
            if (i <= index)
            {
                levels[i].fontStyle = FontStyle.Bold;
            }
        }

    }
    float GetLevelPercent(int level)
    {
        Debug.Log("level等级：" + level);
        // Levels 50, 200, 350, 500 and 650 close whole segments and 800 closes the last half
        // segment; level 275 gives 2/5.5 + (75/150)/5.5 = 2.5/5.5, about 0.45. Above 800 the bar
        // is full.
        if (level <= 50)//0-50
        {
            return 1 / 5.5f * (level / 50f);
        }
        else if (level > 50 && level <= 200)
        {
            return 1 / 5.5f + 1 / 5.5f * (((float)level - 50) / (200f - 50));
        }
        else if (level > 200 && level <= 350)
        {
            return 2 / 5.5f + 1 / 5.5f * (((float)level - 200) / (350f - 200));
        }
        else if (level > 350 && level <= 500)
        {
            return 3 / 5.5f + 1 / 5.5f * (((float)level - 350) / (500f - 350));
        }
        else if (level > 500 && level <= 650)
        {
            return 4 / 5.5f + 1 / 5.5f * (((float)level - 500) / (650f - 500));
        }
        else if (level > 650 && level <= 800)
        {
            return 5 / 5.5f + (0.5f / 5.5f) * (((float)level - 650f) / (800f - 650f));
        }
        else if (level > 800f)
        {
            return 1;
        }
        Debug.LogError("请核对等级：" + (float)level);
        return 0;
    }

    IEnumerator SetLevelText(int value)
    {
        yield return new WaitForSeconds(0.5f);
        level.text = value.ToString();
    }

    void ShowLevelEnd()
    {
		if (isCollect) return;
        // Last link: counts the level bonus into youWin, then RegisterSpinButton writes the final
        // level bonus text.
        iTween.ValueTo(levelBonus.gameObject, iTween.Hash("name", "levelbonusyouwin", "from", 0, "to", (float)EvleRio.UserData.wheelData.GetLevelBonusWin(), "delay", ANIMATION_DELAY, "time", ANIMATION_TIME, "onupdate", "ShowLevelBonus", "onupdatetarget", gameObject,
        "oncomplete", "RegisterSpinButton", "oncompleteparams", "end", "oncompletetarget", gameObject));
    }
    void ShowLevelBonus(float value)
    {
        // Wheel and return bonuses plus the level bonus counted so far.
        youWin.text = string.Format("{0:0,0}", EvleRio.UserData.wheelData.GetWheelBonusWin() + EvleRio.UserData.wheelData.GetReturnBonusWin() + (int)value);
    }
    void RegisterSpinButton()
    {
        levelBonus.text = string.Format("{0:0,0}", EvleRio.UserData.wheelData.GetLevelBonusWin());
    }

	void OnCollectionButtonClick(Button btn)
	{
		Debug.Log("点击收集按钮");
		BaseSoundPlayer.Instance.PlayDaliyBonusShowNum();
		// Set first so any completion callback that still fires returns early.
		isCollect = true;
		BaseSoundPlayer.Instance.PlayBuySucceed();
		//减少免费次数
		EvleRio.UserData.wheelData.DecreaseFreeTimes();
		// includeChildren is set because the count-up tweens run on the child text and bar
		// objects.
		StopAlliTween();
		CoinsMove(btn);
		ShowAllData();
        dailyBonusCtrl.EndAnimationWhenClickCollection();
        // Keeps a second click from decreasing the free times again.
        btn.interactable = false;
	}//单击收集按钮

	void StopAlliTween()
	{ 
		//主动停止iTween动画
		iTween.Stop(gameObject, true);
	}

	void ShowAllData()
	{
		 level.text= UserData.wheelData.GetLevel().ToString();
        calender.text = UserData.wheelData.GetCalender().ToString();
		spinBonus.text = string.Format("{0:0,0}", UserData.wheelData.GetWheelBonusWin());
        returnBonus.text = string.Format("{0:0,0}", UserData.wheelData.GetReturnBonusWin());
        levelBonus.text = string.Format("{0:0,0}", UserData.wheelData.GetLevelBonusWin());
        // Shows GetWheelWins, the same total CoinsMove passes to FlyCoins.
        youWin.text = string.Format("{0:0,0}", UserData.wheelData.GetWheelWins());
        dailyProcess.fillAmount = GetDailyPercent(EvleRio.UserData.wheelData.GetCalender());
        levelProcess.fillAmount = GetLevelPercent(EvleRio.UserData.wheelData.GetLevel());
		StopAlliTween();
	}

	void CoinsMove(Button btn)
	{
		Debug.Log("点击collection按钮，加钱，写好加钱以后加上！！");
		ProductCoins.FlyCoins(btn.transform.position, 20, 1.5f, EvleRio.UserData.wheelData.GetWheelWins());
	}//钻石移动

	#endregion

	Text GetText(string textName)
	{
		// Children are matched with a _text suffix, so level finds level_text; with no match it
		// logs and returns null.
		string name = textName + "_text";
		for (int i = 0; i < texts.Length; i++)
		{
			if (texts[i].name == name)
			{
				return texts[i];
			}
		}
		Debug.LogError("请核对textName:" + textName);
		return null;
	}
}
