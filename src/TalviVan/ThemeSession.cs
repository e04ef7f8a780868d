/*
 * A single shared session holds the state of the current slot theme room: the bet list and current
 * bet, free spin info, respin counters, a running TotalWins, the latest SpinResult or
 * SpinResultList, and jackpot info. UpdateSessionData loads a theme from its enter data. Each spin
 * then goes through UpdateData, which uses up a free spin, stores respin counters, registers new
 * free spins and adds up wins. Reset clears per-spin data according to whether a respin or a free
 * spin is running. Many members read _FreeSpinInfo, so UpdateSessionData or ReBuildFreeSpin has to
 * run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

namespace TalviVan
{
    public class ThemeSession
    {
        private static ThemeSession _instance = null;
        /// <summary>
        /// Clear sets this flag to true. Creating or assigning an instance sets it back to false.
        /// </summary>
        public static bool IsExit = false; //是否退出Room

        private IJackpotInfo IJackpotInfo;
        private ThemeSession() { }

        public bool _IsFreeSpin { get; set; }  //是否处于免费轮
        public bool _IsInRespin { get; set; }  //是否处于重rerere，上一轮结果不是rere但是rerelest剩余大于0

        public string ThemeName { get; private set; }

        public long[] TotalBetsList { get; private set; }

        /// <summary>
        /// When a theme loads, this is set to the first saved free spin's bet if one exists, and
        /// otherwise to the saved bet chosen from the list.
        /// </summary>
        public long TotalBets { get; set; }

        public FreeSpinInfo _FreeSpinInfo { get; private set; }

        public float Multiplier { get; set; }

        public int SpinTimes { get; set; }  //一共spin了多少次

        public int ReSpinLeft { get; set; }  //REspin 这次还剩下几次机会

        public int ReSpinCount { get; set; }//一次rerespinrespin的总次数

        public JsonData Jackpotinfo { get; private set; }

        public JsonData EnterThemeData { get; private set; }

        public HashSet<int> FixedRotationGroups { get; set; }

        public List<int> FixedUnitID { get; set; } // <panel index > 保持不动的panel

        /// <summary>
        /// This total accumulates across a respin or free spin series. It is reset by
        /// EndNormalSpin, by removing or clearing free spins, and by Reset when neither a respin
        /// nor a free spin is running.
        /// </summary>
        public long TotalWins { get; private set; }

        public SpinResult SpinResult { get; private set; } //非free时候随机后的结果

        public SpinResultList SpinResultList { get; private set; } //rerespin的数据集合

        public JsonData ThemeSpecialData { get; private set; }

        public SpinResult HitFreeSpinResult { get; set; } //触发free的时候的结果

        public static ThemeSession Instance
        {
            get
            {
                // The instance is created on first access. The setter lets another instance take
                // its place, and both paths set IsExit to false.
                if (_instance == null)
                {
                    _instance = new ThemeSession();
                    IsExit = false;
                }
                return _instance;
            }
            set
            {
                _instance = value;
                IsExit = false;
            }
        }

        public void UpdateData(SpinResult spinResult)
        {
            if (HasReSpinLeft())
            {
                // nothing
            }
            else if (IsFreeSpin())
            {
                _FreeSpinInfo.UseOneFreeSpin();
            }
            SpinResult = spinResult;
            ReSpinLeft = spinResult.RespinLeft;
            //更新freespin相关信息
            if (spinResult.FreeSpinCount > 0 || spinResult.ChooseFreeSpin > 0)
            {
                // BuildFreeSpin ignores results whose FreeSpinId is 0, even when they carry
                // counts.
                BuildFreeSpin(spinResult);
            }
            //unity独有：统一在这里更新TotalWins，包括scattergame的金额
            TotalWins += spinResult.TotalWins;
            // A result with SpinTimes 0 keeps the previous count, so replies that omit "spintimes"
            // do not reset it.
            SpinTimes = spinResult.SpinTimes == 0 ? SpinTimes : spinResult.SpinTimes;
            // Jackpot coins are added on top of the result's own TotalWins.
            foreach(var winResult in spinResult.JackpotWinList)
            {
                TotalWins += winResult.coins;
            }

            this.Jackpotinfo = spinResult.JackpotInfo;
            // Non-empty jackpot info drops the cached IJackpotInfo, so the next GetJackpotInfo
            // call rebuilds it from the new data.
            if (spinResult.JackpotInfo != null && spinResult.JackpotInfo.Count > 0)
            {
                ClearJackpotInfo();
            }
            SetSpintimesEvent();
        }

        private void SetSpintimesEvent()
        {
            // An event is sent only when SpinTimes exactly equals one of these counts. For
            // example, 1000 sends one, while 1001 does not.
            List<int> Spintimes = new List<int>() { 500, 1000, 1500, 2000, 2500, 3000, 5000};
            if (Spintimes.Contains(SpinTimes))
            {
                FaceBook.LogSpinEvent(SpinTimes);
                PlatformHelper.GetPlatformHelper().SetUserEvent(EvleRio.UserData.user.GetUserID().ToString(), EventParam.SPIN + SpinTimes, null);
            }
        }
        /// <summary>
        /// 构造/修改freespinList
        /// </summary>
        public void BuildFreeSpin(SpinResult result)
        {
            if (result.FreeSpinId==0)
            {
                return;
            }
            Debug.Log("BuildFreeSpin   result.FreeSpinCount:" + result.FreeSpinCount + "     result.ChooseFreeSpin:" + result.ChooseFreeSpin);
            // FreeSpinCount is passed twice, together with the current TotalBets and the
            // subclass's extra data.
            _FreeSpinInfo.AddFreeSpin(result.FreeSpinId, result.FreeSpinCount, result.FreeSpinCount, result.ChooseFreeSpin, TotalBets, result.GetExtraData());
        }

        public void ReBuildFreeSpin(FreeSpinInfo freeSpinInfo)
        {
            _FreeSpinInfo = freeSpinInfo;
        }

        //是否处于freespin
        public bool IsFreeSpin()
        {
            return _IsFreeSpin;
        }

        public int FreeSpinCount()
        {
            return _FreeSpinInfo.GetTotalCount();
        }

        public int FreeSpinLeft()
        {
            return _FreeSpinInfo.GetTotalLeft();
        }

        public int RetriggerCount()
        {
            return _FreeSpinInfo.GetTotalRetrigger();
        }

        public FreeSpin UpdateRetriggerFreeSpin(int freeSpinId, int chooseFreeCount)
        {
            return _FreeSpinInfo.TriggerFreeSpin(freeSpinId, chooseFreeCount);
        }

        public void RemoveCurFreeSpin()
        {
            _FreeSpinInfo.RemoveCurFreeSpin();
            // Ending or clearing free spins also resets the amount won in them.
            TotalWins = 0;
        }

        public void RemoveChooseFreeSpin()
        {
            _FreeSpinInfo.RemoveChooseFreeSpin();
            TotalWins = 0;
        }

        public void ClearFreeSpin()
        {
            _FreeSpinInfo.ClearFreeSpin();
            TotalWins = 0;
        }

        public void EndReSpin()
        {
            ReSpinCount = 0;
            ReSpinLeft = 0;
            _IsInRespin = false;
        }

        public void EndNormalSpin()
        {
            TotalWins = 0;
        }

        public long GetMaxBets()
        {
            // The last entry is treated as the maximum. A null or empty list gives 0.
            if (TotalBetsList != null && TotalBetsList.Length > 0)
            {
                return TotalBetsList[TotalBetsList.Length - 1];
            }
            return 0;
        }

        public void UpdateReSpinData(SpinResultList spinResultList)
        {
            SpinResultList = spinResultList;
            ReSpinCount = spinResultList.RespinCount;

            // Only the respin list's jackpot wins are added here. The wins of each result are
            // added when UpdateData runs for that result.
            foreach (JackpotWin winResult in SpinResultList.jackpotWinList)
            {
                TotalWins += winResult.coins;
            }
        }

        /// <summary>
        /// 更新奖励金额
        /// </summary>
        public void AddBonusCoins(long coins)
        {
            TotalWins += coins;
        }

        /// <summary>
        /// 切换主题
        /// </summary>
        public void UpdateSessionData(JsonData enterThemeData)
        {
            EnterThemeData = enterThemeData;
            FixedRotationGroups = new HashSet<int>();
            HitFreeSpinResult = null;
            IJackpotInfo = null;
            InitThemeSession(EnterThemeData);
        }

        public bool IsBuild()
        {
            return EnterThemeData != null;
        }

        //切换主题 ，到房间
        private void InitThemeSession(JsonData obj)
        {
            string themeName = JsonUtil.GetString(obj, "theme_name");
            float multiplier = JsonUtil.GetFloat(obj, "multiplier", 0);
            JsonData bets_list = obj["bets_list"];
            List<long> totalBetsList = new List<long>();
            for (int i = 0; i < bets_list.Count; i++)
            {
                // Each entry of "bets_list" is cast to long, so the key must exist and hold
                // numbers.
                totalBetsList.Add((long)bets_list[i]);
            }

            JsonData jackpotinfo = JsonUtil.GetJsonData(obj, "jackpot_info");

            JsonData themeSpecialData = null;
            var extra_data = JsonUtil.GetJsonData(obj, "extra_data");
            if (extra_data != null)
            {
                themeSpecialData = JsonUtil.GetJsonData(obj, "extra_data");
            }

            FreeSpinInfo freeSpinInfo = new FreeSpinInfo(obj);

            ThemeName = themeName;
            TotalBetsList = totalBetsList.ToArray();
            // When free spins are saved, their first entry's bet becomes current and is added to
            // the list if missing, followed by a sort. For example, a list of 100, 200 and 500
            // with a free spin bet of 300 becomes 100, 200, 300 and 500, with TotalBets set to
            // 300.
            if (freeSpinInfo.FreeSpinList.Count > 0)
            {
                long freespinTotalBet = freeSpinInfo.FreeSpinList[0].totalBet;
                //如果free里面某个freespin的bet不在这些bet之列 ，则加进去 因为可能调了之后转盘的bet 那么free里就进不去这个bet了 只能用freespin的bet
                if (!totalBetsList.Contains(freespinTotalBet))
                {
                    totalBetsList.Add(freespinTotalBet);
                    long[] freespinTotalBetsList = totalBetsList.ToArray();
                    Array.Sort(freespinTotalBetsList);
                    TotalBetsList = freespinTotalBetsList;
                }
                TotalBets = freespinTotalBet;
            }
            else
            {//非free
                TotalBets = TotalBet.GetSavedTotalBets(TotalBetsList);
            }
            Multiplier = multiplier;
            Jackpotinfo = jackpotinfo;
            ThemeSpecialData = themeSpecialData;
            _FreeSpinInfo = freeSpinInfo;
            FixedRotationGroups = new HashSet<int>();
            FixedUnitID = new List<int>();
            // Free spin mode is on when spins or retriggers remain in the loaded FreeSpinInfo.
            _IsFreeSpin = FreeSpinLeft() > 0 || RetriggerCount() > 0;
        }

        public bool EnterFreeSpin()
        {
            // This checks the same condition as theme setup, but against the current free spin
            // info, and it does not change _IsFreeSpin.
            return _FreeSpinInfo.GetTotalRetrigger() > 0 || _FreeSpinInfo.GetTotalLeft() > 0;
        }

        public void ClearReSpinData()
        {
            // The fixed reels and panels are kept while respins remain and replaced with empty
            // collections once none are left.
            if (!HasReSpinLeft())
            {
                FixedRotationGroups = new HashSet<int>();
                FixedUnitID = new List<int>();
            }
        }

        public bool HasReSpinLeft()
        {
            return ReSpinLeft > 0;
        }
        public bool IsInRespin()
        {
            return _IsInRespin;
        }

        public bool IsHitRespin()
        {
            // This is true only on the first respin, when nothing has been used yet, such as
            // ReSpinCount 3 with ReSpinLeft 3.
            return HasReSpinLeft() && ReSpinCount == ReSpinLeft ;
        }

        public bool IsLastRespin()
        {
            // This is true when the respin flag is still set but no respins remain.
            return IsInRespin() && !HasReSpinLeft();
        }

        public void Clear()
        {
            // Only the shared reference is dropped. Code that still holds the old object keeps its
            // state, and the next Instance access creates a new session.
            _instance = null;
            IsExit = true;
        }

        public void Reset()
        {
            // During a respin, SpinResultList and TotalWins are kept. During a free spin, only
            // TotalWins is kept. After a normal spin, everything including TotalWins is cleared.
            if (HasReSpinLeft())
            {
                Jackpotinfo = null;
                SpinResult = null;
            }
            else if (IsFreeSpin())
            {
                Jackpotinfo = null;
                SpinResult = null;
                SpinResultList = null;
            }
            else
            {
                Jackpotinfo = null;
                SpinResult = null;
                SpinResultList = null;
                TotalWins = 0;
            }
        }

        public void UpdateTotalWins(long coins)
        {
            TotalWins = coins;
        }

        //获取JackpotInfo
        public IJackpotInfo GetJackpotInfo()
        {
            // The jackpot info is built on first use from Jackpotinfo and cached until
            // ClearJackpotInfo or UpdateSessionData runs. If the builder returns null, an error is
            // logged and the next call tries again.
            if (IJackpotInfo == null)
            {
                IJackpotInfo = SlotsClasses.GetDefault().BuildJackpotInfo(Jackpotinfo);
                if (IJackpotInfo == null)
                {
                    Debug.LogError("JackpotInfo Is Not Build, Please Override SlotsClasses.BuildJackpotInfo");
                }
            }
            return IJackpotInfo;
        }

        public void ClearJackpotInfo()
        {
            IJackpotInfo = null;
        }

        public void UnlockBet(long bet)
        {
            // A missing bet is added and the array is sorted again, while a bet already in the
            // list changes nothing. TotalBetsList must already be loaded.
            List<long> currBetList = TotalBetsList.ToList();
            if (!currBetList.Contains(bet))
            {
                currBetList.Add(bet);
                long[] totalBetsList = currBetList.ToArray();
                Array.Sort(totalBetsList);
                TotalBetsList = totalBetsList;
            }
        }
    }
}
