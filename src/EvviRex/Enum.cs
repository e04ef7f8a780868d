/*
 * Declares the shared enums, delegates and data interfaces used by the lobby and slot code. The
 * global enums cover ad ordering, win display effects, reel rotation styles and the phases of a
 * bonus spin. EvviRex holds the message callback shape and the messenger mode, and TalviVan holds
 * animation and fade states plus parameterless callbacks. EvleRio defines read-and-refresh
 * contracts for VIP, wheel, user and time-bonus data, each refreshed through an UpdateData taking
 * a LitJson JsonData.
 */
using UnityEngine;
using EvviRex;
using LitJson;

#region Enumeration

/// <summary>
/// Two ad selection modes; by implicit numbering SEQUENCE is 0 and PROBILITY is 1.
/// </summary>
public enum AdsModel
{
    SEQUENCE,
    PROBILITY
}

public enum WinShowType
{
    FadeTo,
    fadeFrom,
    ScaleTo
}

/// <summary>
/// PlayBarUIController shows view_1 and view_2 for classic reels and view_3 and view_4 for grid
/// reels.
/// </summary>
public enum RotationType
{
    Classic,
    Grid,
    ClassicAndGrid
}

/// <summary>
/// Numbering starts at 1, so SPIN_IDEL is 1 and SPIN_ERROR is 9, and a zeroed value of this enum
/// matches no named member.
/// </summary>
public enum BONUS_STATUS
{
    SPIN_IDEL = 1,
    SPIN_START,
    SPIN_ROTATE,
    SPIN_DECELERATE1,
    SPIN_DECELERATE2,
    SPIN_STOP,
    SPIN_STOPED,
    SPIN_OVER,
    SPIN_ERROR
}

namespace EvviRex
{
    /// <summary>
    /// Handler shape for a single received message.
    /// </summary>
    public delegate void MessageCallback(ReceiveMessage msg);

    /// <summary>
    /// DONT_REQUIRE_LISTENER is pinned to 0 and REQUIRE_LISTENER follows as 1.
    /// </summary>
    public enum MessengerMode
    {
        DONT_REQUIRE_LISTENER = 0,
        REQUIRE_LISTENER,
    }
}
namespace TalviVan
{
    public delegate void DelayedMethod();

    public delegate void E_EnterFreeGame();

    public delegate void E_EnterNormalGame();

    public enum AnimationType
    {
        NONE,
        SPINE,
        FRAME
    }

    /// <summary>
    /// Starts at 1, so STATUS_Normal is 3 and a zeroed value matches no member.
    /// </summary>
    public enum Ani_State
    {
        STATUS_Before = 1,
        STATUS_AllLines,
        STATUS_Normal
    }

    /// <summary>
    /// None is 0 and the rest follow in declaration order, so reordering members changes every
    /// stored number.
    /// </summary>
    public enum AnimationState
    {
        None,
        SPINING, //旋转
        VIPJackpot, //跳Jackpot界面
        SpecialFeature,//大items，中线动画
        FreeSpinHit,//下面触发Free Spin的提示
        ThemeJackpot,//个别主题的Jackpot,比如GreatCanyon的落石
        SpecialItems,//满足条件时的闪光动画
        AllLine,//全线类型的中奖动画
        HitLineWins,//Line类型的中奖动画
        IntervalWaiting,//时间等待动画
        FreeSpinPanel,//获取Free Spin时弹出的弹板
        RespinHit,//用户触发Respin
        RespinChange,//Respin重转
        RespinSettlement //结算动画
    }

    public enum FadeInStatus
    {
        FadeInBg,
        FadeInTitle,
        FadeInTimes,
        FadeInButton,
        FadeInStop
    }
}

namespace EvleRio
{
    /// <summary>
    /// The getters read VIP state that UpdateData refreshes from a JSON payload.
    /// </summary>
    public interface IVipData
    {
        int GetVipLevel();

        int GetVipPoints();

        int GetVipLevelup_points();

        string GetEmail();

        string GetVipBenefits();

        string GetVipName(int level);

        void UpdateData(JsonData data);
    }

    /// <summary>
    /// Wheel counts are spent through DecreaseFreeTimes and DecreasePaidTimes, and daily bonus
    /// state is refreshed from received messages.
    /// </summary>
    public interface IWheelData
    {

        void UpdateDailyBonusData(EvviRex.ReceiveMessage message);

        int GetPointIndex();

        long GetWheelWins();

        int[] GetConfig();

        int GetCalender();

        int GetLevel();

        long GetReturnBonusWin();

        long GetLevelBonusWin();

        long GetWheelBonusWin();

        int[] GetPaidConfig();

        /// <summary>
        /// 除开Free Times其余SPIN都叫做付费次数
        /// </summary>
        int GetPaidWheelMultiply();

        /// <summary>
        /// GetPaidWheelStrategy=0显示Paid Times(购买次数); GetPaidWheelStrategy=1 显示GET MORE对其购买
        /// </summary>
        int GetPaidWheelStrategy();

        int GetFreeWheelTimes();

        int GetPaidWheelTimes();

        void DecreaseFreeTimes();

        void DecreasePaidTimes();

        void UpdateData(JsonData data);

        void UpdateDailyBonusConfig(EvviRex.ReceiveMessage message);
        int GetDailyBonusVipBenefits(int vipLev);
    }


    /// <summary>
    /// Coins are changed either by adding a delta with AddCoins or by replacing the total with
    /// SetCoins.
    /// </summary>
    public interface IUser
    {
        int GetUserID();

        long GetCoins();

        string GetUserName();

        int GetUserLevel();

        long GetUserExp();

        int GetSpinTimes();

        long GetLevelUpCoins();

        void UpdateUserLevel(JsonData expData);

        void UpdateLevelUpData(JsonData jsonData);

        void AddCoins(long coins);

        void SetCoins(long coins);

        void SpinOneMore(); 

        bool IsAdUser();

        void Login();

        void UpdateData(JsonData data);

        float GetUserLevelPercent();

        long GetCreateTime();
        void AddPaymentCount();
    }

    /// <summary>
    /// GetStatus reports whether the bonus is still counting down (Timing) or ready to claim
    /// (Collect).
    /// </summary>
    public interface ITimeBonusData
    {
        TimeBonusStatus GetStatus();

        int GetIndex();

        int GetTimeLeft();

        long GetCoins();

        int GetADLeft();
        void UpdateData(JsonData data);
    }

    public enum TimeBonusStatus
    {
        Timing,
        Collect
    }


    public enum ThmemSerieType
    {
        Normal,
        LightningLink
    }

    public enum ThemeGroupType
    {
        SMALL,
        MIDDLE,
        BIG,
        LIGHTNING_LINK
    }
}
#endregion
