/*
 * Runs the timed coin bonus button. Each frame Update polls TimeBonusData: while Timing it shows a
 * countdown, and on Collect it shows the button once and starts a pulsing light. A click disables
 * the button and sends a collect request; the reply, routed by SendMessage to TimingBonusCollect,
 * updates the bonus data, adds coins_win to the user and plays the fly-coins effect.
 * ChangeStatus(long) then clears the light flag so the next Collect can show the button again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvleRio;
using UnityEngine.UI;
using LitJson;
using EvviRex;
using TalviVan;

public class TimeBonus : MonoBehaviour
{
    public Transform timing_btn;
    public Transform timing_count_down;
    float timer = 0;
    long time = 0;

    bool light_fade;
    Transform light_fram;
    /// <summary>
    /// Length in seconds of the dark pause between bursts of three pulses.
    /// </summary>
    float time_light = 2;
    /// <summary>
    /// Alpha is timer_light * speed, so at 5 a fade in or out takes 0.2 seconds.
    /// </summary>
    int speed = 5;
    bool isAdd = true;
    Button timingBtn;
    Image light_image;
    public Transform user_coins;
    int num = 0;

    float timer_light = 0;

    bool isDelay = false;

    bool adFinished = false;
    void Awake()
    {

        light_fram = timing_btn.GetChild(0);
        light_image = light_fram.GetComponent<Image>();
        timingBtn = timing_btn.GetComponent<Button>();

        timingBtn.onClick.AddListener(() => OnCollectBtnClick(timingBtn));
        InitTimingBonus();
    }

    void OnCollectBtnClick(Button btn)
    {
        CollectCoins();
    }

    /// <summary>
    /// 初始化定时奖励
    /// </summary>
    public void InitTimingBonus()
    {
        // Any status other than Timing shows the collect button.
        switch (TimeBonusData.GetTimeBonus().GetStatus())
        {
            case TimeBonusStatus.Timing:
                timing_btn.gameObject.SetActive(false);
                timing_count_down.gameObject.SetActive(true);
                time = TimeBonusData.GetTimeBonus().GetTimeLeft();
                RefreshTimingText(time);
                break;
            default:

                timing_btn.gameObject.SetActive(true);
                timing_count_down.gameObject.SetActive(false);
                time = 0;

                timingBtn.interactable = true;
                break;
        }

    }


    // Use this for initialization
    void Start()
    {
        // Looks two levels up for the coin display.
        user_coins = TranformHelper.FindTransformWithName(transform.parent.parent, "coin");
    }

    // Update is called once per frame
    void Update()
    {
        ChangeStatus();
        LightFade();
    }

    void ChangeStatus()
    {
        switch (TimeBonusData.GetTimeBonus().GetStatus())
        {
            case TimeBonusStatus.Timing:
                timing_btn.gameObject.SetActive(false);
                timing_count_down.gameObject.SetActive(true);

                // Re-enables the button that CollectCoins disabled, so it is ready when the next
                // Collect shows it.
                if (timingBtn.interactable == false)
                {
                    timingBtn.interactable = true;
                }

                RefreshTimingText(TimeBonusData.GetTimeBonus().GetTimeLeft());
                break;
            case TimeBonusStatus.Collect:
                // light_fade doubles as a shown-once flag, so the button is revealed only on the
                // first Collect frame until ChangeStatus(long) clears it.
                if (!light_fade && TimeBonusData.GetTimeBonus().GetStatus() == TimeBonusStatus.Collect)
                {
                    timing_btn.gameObject.SetActive(true);
                    timing_count_down.gameObject.SetActive(false);
                    light_fade = true;
                }
                break;
        }
    }

    /// <summary>
    /// 定时宝箱的闪烁
    /// </summary>
    void LightFade()
    {
        if (light_fade == true && !isDelay)
        {
            if (isAdd)
            {
                timer_light += Time.deltaTime;
            }
            else
            {
                timer_light -= Time.deltaTime;
            }

            light_image.color = new Color(light_image.color.r, light_image.color.g, light_image.color.b, timer_light * speed);

            // Each return to zero ends one pulse; on every third (num 3, 6, ...) the light is held
            // invisible and isDelay starts the pause.
            if (timer_light * speed <= 0)
            {
                isAdd = true;
                timer_light = 0;
                num++;

                if (num % 3 == 0)
                {
                    light_image.color = new Color(light_image.color.r, light_image.color.g, light_image.color.b, 0);
                    isDelay = true;
                }


            }
            else if (timer_light * speed >= 1)//0.2秒转一周
            {
                isAdd = false;
            }
        }

        if (isDelay)
        {
            // The pause reuses timer_light, which was reset to 0, so it lasts time_light = 2
            // seconds before pulsing resumes.
            timer_light += Time.deltaTime;
            if (timer_light >= time_light)
            {
                isDelay = false;
                light_fram.gameObject.SetActive(true);
                isAdd = true;
                timer_light = 0;
            }
        }
    }

    /// <summary>
    /// 刷新倒计时时间
    /// </summary>
    /// <param name="time"></param>
    void RefreshTimingText(long time)
    {
        // Formats seconds as hh:mm:ss; for example 3725 gives 01:02:05 (3725/3600 = 1, 125/60 = 2,
        // 125%60 = 5).
        timing_count_down.GetComponentInChildren<Text>().text = string.Format("{0:00}", (int)time / 3600) + ":"
            + string.Format("{0:00}", ((int)(time % 3600) / 60)) + ":"
            + string.Format("{0:00}", ((int)(time % 3600) % 60));
    }

    //点击收集按钮后，向服务器发送消息
    void CollectCoins()
    {
        // Stays disabled until ChangeStatus sees Timing again, so repeated clicks send no further
        // requests meanwhile.
        timingBtn.interactable = false;
        MessageSender.getInstance().TimingBonus(delegate (ReceiveMessage message)
        {
            SendMessage(nameof(TimingBonusCollect), message);
        });

        iTween.Stop(light_fram.gameObject);

        adFinished = false;
        // This second path calls ShowCollectCoins only after SetCollectCoins sets adFinished.
        StartCoroutine(WaitForAdFinished());
    }

    void TimingBonusCollect(ReceiveMessage message)
    {
        if (message.Code == 0)
        {
            JsonData data = message.Data;
            TimeBonusData.GetTimeBonus().UpdateData(data);
            // coins_win is read after UpdateData, so it is the amount from this reply.
            UserData.user.AddCoins(TimeBonusData.GetTimeBonus().coins_win);
            ShowCollectCoins();
        }
        else if (message.Code == 100020)
        {
            // On code 100020 the same request is sent again with this handler, repeating until
            // another code arrives.
            MessageSender.getInstance().TimingBonus((ReceiveMessage receiveMessage) =>
            {
                SendMessage(nameof(TimingBonusCollect), receiveMessage);
            });
        }
        else
        {
            Debug.LogError("timing bonus message is error!");
        }
    }

    IEnumerator WaitForAdFinished()
    {
        yield return new WaitUntil(() => adFinished);
        ShowCollectCoins();
    }

    void SetCollectCoins(string coins)
    {
        adFinished = true;
    }

    void ShowCollectCoins()
    {
        BaseSoundPlayer.Instance.PlayBuySucceed();
        CoinsMove(timingBtn);
        // Pushes the new time left into the countdown and clears light_fade.
        AfterAddCoins(TimeBonusData.GetTimeBonus().GetTimeLeft());
    }

    /// <summary>
    /// 加钱后的内容
    /// </summary>
    /// <param name="time"></param>
    void AfterAddCoins(long time)
    {
        ChangeStatus(time);
    }

    void ChangeStatus(long time)
    {
        light_fade = false;
        this.time = time;

        RefreshTimingText(time);
    }

    /// <summary>
    /// 收集按钮的移动过程
    /// </summary>
    /// <param name="btn"></param>
    void CoinsMove(Button btn)
    {
        Debug.Log("点击collection按钮，加钱，写好加钱以后加上！！");
        // 20 coins fly from the button; ProductCoins adds coins_win to the coin display as they land.
        GameObject startPlane = new GameObject("startPlane");
        startPlane.transform.SetParent(this.transform);

        startPlane.transform.position = btn.transform.position;

        ProductCoins.FlyCoins(btn.transform.position, 20, 1.5f, TimeBonusData.GetTimeBonus().coins_win);

    }
}
