/*
 * Shows a rating prompt when the spin count from UserData.user.GetSpinTimes() lies strictly
 * between two configured limits and enough spins have passed since the prompt last opened.
 * OpenRateUsPop runs that check, builds the popup under GameManager's system canvas and saves the
 * current spin count in PlayerPrefs under "LastRateUsOpenTime". Start wires the two buttons.
 * Rating sets the "RateUs" flag, which stops the prompt on every later check, while the other
 * button only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using EvleRio;
using TalviVan;

public class RateUsPop : BasePop
{
    Button remind_btn;
    Button rateus_btn;

    public RateUsPop()
    {
        
    }
    void Start()
    {

        BaseSoundPlayer.Instance.PlayDailogOpen();
        // The remind action is bound to the child named "close_btn".
        remind_btn = TranformHelper.FindTransformWithName(transform, "close_btn").GetComponent<Button>();
        rateus_btn = TranformHelper.FindTransformWithName(transform, "rate_btn").GetComponent<Button>();

        remind_btn.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            OnRemindButtonClick();
        });
        rateus_btn.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            OnRateButtonClick(rateus_btn);
        });
    }


    public static void OpenRateUsPop()
    {
        if(!IsRateUs())
        {
            return;
        }

        if (GameManager.Instance.systemParent == null)
        {
            // The system canvas is made from GameManager's canvas the first time and then reused
            // on later calls.
            GameManager.Instance.systemParent = Instantiate(GameManager.Instance.canvas);
        }

        GameObject obj = Instantiate(Resources.Load("prefabs/fab_rate_pop") as GameObject, GameManager.Instance.systemParent.transform, false);
        RateUsPop pop = obj.AddComponent<RateUsPop>();
        pop.Open(true);
        // IsRateUs reads this back with long.Parse, so the spin gap is measured from the count at
        // this opening.
        PlayerPrefs.SetString("LastRateUsOpenTime", UserData.user.GetSpinTimes().ToString());
    }


    /// <summary>
    /// Example with limits 10 and 500, separate 100, min_spin_step 20 and max_spin_step 50. At 60
    /// spins, last opened at 30, the gap of 30 meets 20, so the result is true. At 200 spins, last
    /// opened at 170, the gap of 30 is below 50, so it is false. A count equal to either limit
    /// fails, and with no saved time the gap is the whole count.
    /// </summary>
    private static bool IsRateUs()
    {
        if (PlayerPrefs.GetInt("RateUs", 0) == 1)
        {
            return false;
        }
        Debug.Log("判断评价弹窗是否弹出      UserData.user.GetSpinTimes()" + UserData.user.GetSpinTimes() +"   最大spin数："+ RateData.GetInstance().max_spin_times + "    最小spin数："+ RateData.GetInstance().min_spin_times);
        if (UserData.user.GetSpinTimes() > RateData.GetInstance().min_spin_times && UserData.user.GetSpinTimes() < RateData.GetInstance().max_spin_times)
        {
            // This value is only logged, and the branches below compute the same difference again.
            long last_time_number = (UserData.user.GetSpinTimes()) - long.Parse(PlayerPrefs.GetString("LastRateUsOpenTime", "0"));
            Debug.Log("距上次评价弹出spin次数："+ last_time_number + "      spin次数界限：" + RateData.GetInstance().spin_times_separate);
            if (UserData.user.GetSpinTimes()  <= RateData.GetInstance().spin_times_separate)
            {
                if ((UserData.user.GetSpinTimes() - long.Parse(PlayerPrefs.GetString("LastRateUsOpenTime", "0"))) >= RateData.GetInstance().min_spin_step)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if ((UserData.user.GetSpinTimes() - long.Parse(PlayerPrefs.GetString("LastRateUsOpenTime", "0"))) >= RateData.GetInstance().max_spin_step)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            return false;
        }

    }

    void OnRateButtonClick(Button rateus_btn)
    {
        // Disabling the button keeps a second click from acting again before the popup closes.
        rateus_btn.interactable = false;
        // This persisted flag makes IsRateUs return false on every later call.
        PlayerPrefs.SetInt("RateUs", 1);
        PlatformHelper.GetPlatformHelper().CommentApp();
        BaseSoundPlayer.Instance.PlayDailogClose();
        Close();
    }

    

    void OnRemindButtonClick()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();
        Close();
    }
} 
