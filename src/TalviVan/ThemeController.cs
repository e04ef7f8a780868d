/*
 * Coordinates a spin between the rotation controller, the theme session and the server. StartSpin
 * proceeds only from the idle status: it resets the session, starts rotation, and then either
 * schedules a stored respin result or sends a spin request, or feeds a configured test result
 * straight back. OnSpinResponse, registered in Start for slots_spin messages, accepts a reply only
 * while spinning. It builds a SpinResult or SpinResultList from types in the class registry, stops
 * the rotation with it, and updates coins and session data. OnDestroy clears the static Instance
 * and removes both listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PritaTra;
using EvviRex;
using EvleRio;

namespace TalviVan
{
    public class ThemeController : MonoBehaviour
    {
        /// <summary>
        /// Taken from a child named View, or View_3 if there is none, during Awake;
        /// SetRotationController can replace it later.
        /// </summary>
        private RotationController rotation;
        private SpinErrorPop spinErrorPop;
        public class ThemeExtendData
        {
            public ThemeExtendData()
            {

            }
        }
        public static ThemeController Instance { get; private set; }
        public ThemeExtendData CurExtendData { get; protected set; }
        SpinResult GetSpinResult()
        {
            return ThemeSession.Instance.SpinResult;
        }
        SpinResultList GetSpinResultList()
        {
            return ThemeSession.Instance.SpinResultList;
        }
        protected virtual void Awake()
        {

            Transform view = TranformHelper.FindTransformWithName(this.transform, "View");
            if (view == null)
            {
                view = TranformHelper.FindTransformWithName(this.transform, "View_3");
            }
            rotation = view.GetComponent<RotationController>();
            // Subclasses supply their own extend data by overriding GetExtendData.
            CurExtendData = GetExtendData();
            Instance = this;
        }
        protected virtual ThemeExtendData GetExtendData()
        {
            return new ThemeExtendData();
        }
        protected virtual void Start()
        {
            MessageHandlers.AddListener("slots_spin", message =>
            {
                OnSpinResponse(message);
            });
            MessageHandlers.AddListener("user_levelup", message => {
                OnLevelUpResponse(message);
            });
        }
        public virtual void StartSpin()
        {
            // A StartSpin call while a spin is already under way only logs an error.
            if (rotation.Status != SpinState.STATUS_IDLE)
            {
                Debug.LogError("The spin state is not idle: " + rotation.Status);
                return;
            }
            ThemeSession.Instance.Reset();
            rotation.StartRotation();
            OnRotationStart();
        }
        public void StopSpinQuickly()
        {
            rotation.FastStop(GetSpinResult());
        }
        public virtual void OnRotationStart()
        {
            PlatformHelper.GetPlatformHelper().SetSpinEvent(
                UserData.user.GetUserID().ToString(),
                EvleRio.ThemeManager.GetInstance().GetThemeName());
            UILogicController.Instance.OnRotationStart();
            // With respins left, no request is sent: the next stored result is played after 0.2
            // seconds. Otherwise a spin request goes out.
            if (ThemeSession.Instance.HasReSpinLeft())
            {
                ThemeSession.Instance._IsInRespin = true;
                this.Invoke(nameof(OnReSpinResult), 0.2f);
            }
            else
            {
                ThemeSession.Instance._IsInRespin = false;
                SendSpinMessage();
            }
        }
        public void OnRotationStop(SpinResult spinResult)
        {
        }
        public virtual void OnRotationStoped(SpinResult result)
        {
            UILogicController.Instance.OnRotationStoped(result);
            OnResultAnimationFinished(result);
        }
        void OnResultAnimationFinished(SpinResult result)
        {
        }
        public void OnSpinResponse(ReceiveMessage message)
        {
            if (rotation.Status != SpinState.STATUS_SPINING)
            {
                Debug.LogError("Spin rotation status is invalid!" + rotation.Status);
                return;
            }
            var receiveMessage = RebuildSpinResponse(message);
            // A nonzero code is an error. For paid spins the coin label is refreshed, and a
            // message is shown to the user. OnSpinResult is still called with null so the rotation
            // receives its stop call; UpdateSpinResultData returns at once on null.
            if (receiveMessage.Code != 0)
            {
                if (!ThemeSession.Instance.IsFreeSpin())
                {
                    AddUserCoins.Instance.SetLabelCoins(UserData.user.GetCoins());
                }
                //除了网络超时code=100020，都弹出弹窗提示
                if (receiveMessage.Code == 100020)
                {
                    PlatformHelper.GetPlatformHelper().Toast("Oh, sorry, server connection timeout! Please retry!");
                }
                else
                {
                    // The error popup is created on first use and reused after that.
                    if(spinErrorPop == null)
                    {
                        spinErrorPop = SpinErrorPop.OpenDisplay<SpinErrorPop>(true) as SpinErrorPop;
                    }
                    spinErrorPop.SetErrorMessage(receiveMessage.Msg);
                    spinErrorPop.Open(true);
                }
                SpinResult result = null;
                UpdateSpinResultData(result);
                OnSpinResult(result);
            }
            else
            {
                if (!ThemeSession.Instance.IsFreeSpin())
                {
                    UserData.user.SpinOneMore();
                }
                // A spin_list key means several results came back. The list is stored in the
                // session for respins, and its first entry is played and applied. Here the stop
                // call comes before the data update, the reverse of the single-result branch.
                if (((IDictionary)receiveMessage.Data).Contains("spin_list"))
                {
                    Type type = SlotsClasses.GetDefault().GetSpinResultList();
                    object[] obj = new object[] { receiveMessage.Data };
                    SpinResultList list = Activator.CreateInstance(type, obj) as SpinResultList;
                    ThemeSession.Instance.UpdateReSpinData(list);
                    OnSpinResult(list.resultList[0]);
                    UpdateSpinResultData(list.resultList[0]);
                    // In production, a nonzero coin total from the list overwrites the user's
                    // coins. This happens after UpdateSpinResultData may already have set them
                    // from the first result.
                    if (ServerHelper.IsProduction() && list.coins != 0)
                    {
                        UserData.user.SetCoins(list.coins);
                    }
                }
                else
                {
                    Debug.Log("mess" + receiveMessage.ToString());
                    Type type = SlotsClasses.GetDefault().GetSpinResult();
                    object[] obj = new object[] { receiveMessage.Data };
                    SpinResult result = Activator.CreateInstance(type, obj) as SpinResult;
                    UpdateSpinResultData(result);
                    OnSpinResult(result);
                }
            }
        }
        protected virtual ReceiveMessage RebuildSpinResponse(ReceiveMessage message)
        {
            return message;
        }
        protected virtual void OnSpinResult(SpinResult result)
        {
            Debug.Log("---------------------------OnSpinResult");
            rotation.StopRotation(result);
            UILogicController.Instance.OnSpinResult(result);
        }
        public virtual void OnSpinExit()
        {
            rotation.OnSpinExit();
        }
        protected virtual void UpdateSpinResultData(SpinResult result)
        {
            // A null result, as sent by the error branch, changes nothing.
            if (result == null) return;
            if (ThemeSession.Instance.IsInRespin())
            {
                ////重转消耗

            }
            else
            {
                // Outside respins and free spins, the total bet is deducted and the result's pig
                // coins are added to the pig bank.
                if (!ThemeSession.Instance.IsFreeSpin())
                {
                    UserData.user.AddCoins(-ThemeSession.Instance.TotalBets);
                    PigBank.GetInstance().AddCoins(result.pig_coint);
                }
            }
            ThemeSession.Instance.UpdateData(result);
            ThemeSession.Instance.FixedRotationGroups = GetFixedRotationGroups(result);
            ThemeSession.Instance.FixedUnitID = GetFixedUnitId(result);
            // In production, the server's coin total overwrites the user's coins, and a zero total
            // only logs a warning. Elsewhere, coins are added locally from total wins, level coins
            // and each jackpot win.
            if (ServerHelper.IsProduction())
            {
                if (result.coins != 0)
                {
                    UserData.user.SetCoins(result.coins);
                }
                else
                {
                    Debug.LogWarning("result.coins=" + result.coins + "user_coins:" + UserData.user.GetCoins());
                }
            }
            else
            {
                UserData.user.AddCoins(result.TotalWins);
                UserData.user.AddCoins(result.level_coins);
                foreach (var item in result.JackpotWinList)
                {
                    UserData.user.AddCoins(item.coins);
                }
            }
        }
        protected virtual List<int> GetFixedUnitId(SpinResult result)
        {
            return new List<int>();
        }
        protected List<int> PositionToUnitID(List<Position> positions)
        {
            List<int> list = new List<int>();
            int columns = ThemeConfigPool.GetCurrentConfig().Columns;
            foreach (Position pos in positions)
            {
                // Ids are row-major: row times columns plus column. With 5 columns, row 2 column 3
                // gives 13.
                list.Add(pos.Row * columns + pos.Column);
            }
            return list;
        }
        protected int PositionToUnitID(Position pos)
        {
            return pos.Row * ThemeConfigPool.GetCurrentConfig().Columns + pos.Column;
        }
        protected virtual HashSet<int> GetFixedRotationGroups(SpinResult result)
        {
            return new HashSet<int>();
        }
        protected virtual void SendSpinMessage()
        {
            // A configured test result skips the network and is answered at once as a successful
            // slots_spin message.
            if (GameConfig.test_spin_result != null)
            {
                ReceiveMessage message = new ReceiveMessage(0,
                    "success",
                    "slots_spin",
                    GameConfig.test_spin_result);
                OnSpinResponse(message);
            }
            else
            {
                MessageSender.getInstance().Spin(ThemeSession.Instance.ThemeName,
                    ThemeSession.Instance.TotalBets,
                    ThemeSession.Instance.IsFreeSpin(),
                    UserData.user.GetCoins(),
                    ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinId(),
                    null);
            }
        }
        void OnReSpinResult()
        {
            // The stored result is picked by the current respin count. As in the list branch,
            // OnSpinResult runs before the data update.
            SpinResult result = ThemeSession.Instance.
                SpinResultList.GetRespinResult(ThemeSession.Instance.ReSpinLeft);
            OnSpinResult(result);
            UpdateSpinResultData(result);
        }
        public void SetRotationController(RotationController rotation)
        {
            this.rotation = rotation;
            // This also replaces the shared static Instance, which both reset methods below use.
            RotationController.Instance = rotation;
        }
        public virtual void ResetGridResult(SpinResult result)
        {
            // The order matters: old containers are destroyed, containers and groups are rebuilt,
            // and then the result is drawn into them.
            RotationController.Instance.DestroyContainers();
            RotationController.Instance.Initialize();
            RotationController.Instance.ResetResult(result);
        }
        public virtual void ResetClassicResult(SpinResult result)
        {
            // Runs the same sequence as ResetGridResult on whichever controller is currently
            // registered.
            RotationController.Instance.DestroyContainers();
            RotationController.Instance.Initialize();
            RotationController.Instance.ResetResult(result);
        }
        public void OnLevelUpResponse(ReceiveMessage message)
        {
            // Only successful level-up messages are passed on; failures are only logged.
            if (message.IsSucceed())
            {
                UserLevChange.Instance.OnUserLevelUp(message.Data);
            }
            else
            {
                Debug.LogError("升级推送错误");
            }
        }
        void OnDestroy()
        {
            // Clears the singleton and removes both message listeners added in Start.
            Instance = null;
            MessageHandlers.RemoveListener("slots_spin");
            MessageHandlers.RemoveListener("user_levelup");
        }
    }
}
