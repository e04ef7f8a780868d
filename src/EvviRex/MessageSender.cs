/*
 * Builds the JSON payload for each client request and hands it, with a command name and an
 * optional callback, to TcpClient.Instance.SocketSend. Nothing is written to the socket here.
 * SocketSend only enqueues a SentMessage; the networking thread sends it once the connection is
 * Ready, pairs the reply with the request by identifier and pushes the result to MessageQueue.
 * TcpClient.Instance must already be set by NetworkingManager.Init, because every call goes
 * through it. GetRegisterData sends nothing itself: TcpClient.Register calls it on every
 * successful connect.
 */
using System;
using LitJson;
using UnityEngine;

namespace EvviRex
{
    public class MessageSender
    {
        /// <summary>
        /// The single shared instance is created when the class is first used, and the private
        /// constructor keeps callers on getInstance.
        /// </summary>
        private static MessageSender Instance = new MessageSender();

        private MessageSender() { }

        public static MessageSender getInstance()
        {
            return Instance;
        }

        /// <summary>
        /// This sends no data and no callback. TcpClient keeps echo out of its pending list, so no
        /// reply is matched for it and it never times out.
        /// </summary>
        public void Echo()
        {
            TcpClient.Instance.SocketSend("echo", null, null);
        }

        /// <summary>
        /// Reads device and app details from GameManager's static fields into the register payload.
        /// A register reply with code 0 is what moves the connection to Ready, and this is called
        /// again on every reconnect, so the values are read fresh each time.
        /// </summary>
        public JsonData GetRegisterData()
        {
            JsonData data = new JsonData();

            data["packagename"] = GameManager.PackName;
            data["app_version"] = GameManager.Version;
            data["install_url"] = GameManager.InstallReferrer;
            data["deviceid"] = GameManager.DeviceID;
            data["unity_deviceid"] = GameManager.Unity_DeviceID;
            data["fb_id"] = GameManager.DeviceFbId;
            data["softwareversion"] = GameManager.DeviceSystem;
            data["phonetype"] = GameManager.DeviceModel;
            data["language"] = GameManager.DeviceLanguage;
            data["country"] = GameManager.DeviceCountry;

            return data;
        }

        public void Advertise(MessageCallback callback)
        {
            JsonData data = new JsonData();

            // The show type is fixed, so every call asks for the same reward kind.
            data["show_type"] = "rewards_bonus";

            TcpClient.Instance.SocketSend("click_advertisement", data, callback);
        }

        /// <summary>
        /// The callback may be null. The reply is still matched by identifier and pushed to
        /// MessageQueue, with a null callback attached.
        /// </summary>
        public void EnterTheme(string themeName, string themeType, MessageCallback callback = null)
        {
            JsonData data = new JsonData();

            data["theme_name"] = themeName;
            data["theme_type"] = themeType;

            TcpClient.Instance.SocketSend("slots_enter_theme", data, callback);
        }

        public void Spin
            ( string themeName
            , long totalBets
            , bool isFree
            , long coins
            , int freeSpinId
            , MessageCallback callback
            )
        {
            JsonData data = new JsonData();

            data["total_bets"] = totalBets;
            data["theme_name"] = themeName;
            // The flag is sent as the integer 1 or 0 rather than as a JSON boolean.
            data["is_free_spin"] = isFree ? 1 : 0;
            data["free_spin_id"] = freeSpinId;
            data["coins"] = coins;

            // Test fields are optional and are added only when the game config sets them.
            if (EvleRio.GameConfig.test_data != null)
            {
                data["test_data"] = EvleRio.GameConfig.test_data;
            }

            // -100 acts as the unset marker, so any other value of is_test, including 0, is sent.
            if (EvleRio.GameConfig.is_test != -100)
            {
                data["is_test"] = EvleRio.GameConfig.is_test;
            }

            // This runs after the config test_data is written. When unit testing is on and the
            // helper is not finished for this spin kind, its next condition replaces the
            // configured test_data. Both IsEnd and NextCondition take isFree, so the check and the
            // condition depend on whether the spin is free.
            if (EvleRio.GameConfig.unit_test == 1
                && !TalviVan.TestSpinUnitHelper.GetInstance().IsEnd(isFree))
            {
                data["test_data"] = TalviVan.TestSpinUnitHelper.GetInstance().NextCondition(isFree);
            }

            TcpClient.Instance.SocketSend("slots_spin", data, callback);
        }

        /// <summary>
        /// Sent under the generic feature-game command. feature_game names the free-spin selection
        /// and free_spin_count carries the chosen count.
        /// </summary>
        public void ChooseFreeSpin
            ( string themeName
            , int free_spin_count
            , int freeSpinId
            , long totalBets
            , MessageCallback callback
            )
        {
            JsonData data = new JsonData();

            data["theme_name"] = themeName;
            data["feature_game"] = "select_free_spins";
            data["free_spin_id"] = freeSpinId;
            data["free_spin_count"] = free_spin_count;
            data["total_bets"] = totalBets;

            TcpClient.Instance.SocketSend("slots_feature_game", data, callback);
        }

        public void ExitTheme(string themeName)
        {
        }

        public void GameConfigMessage(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("game_config", null, callback);
        }

        public void ThemeList(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("slots_theme_list", null, callback);
        }

        public void EnterLobby(MessageCallback callback = null)
        {
            TcpClient.Instance.SocketSend("enter_lobby", null, callback);
        }

        public void Profile(MessageCallback callback = null)
        {
            TcpClient.Instance.SocketSend("get_profile", null, callback);
        }

        public void ShopList(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("shop_item_list", null, callback);
        }

        public void DailyBonus(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("daily_wheel_spin", null, callback);
        }

        /// <summary>
        /// spin_times is fixed at 1, so each call asks for a single paid spin.
        /// </summary>
        public void PaidDailyBonus(MessageCallback callback)
        {
            JsonData data = new JsonData();

            data["spin_times"] = 1;

            TcpClient.Instance.SocketSend("paid_wheel_spin", data, callback);
        }

        public void TimingBonus(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("collect_timing_bonus", null, callback);
        }

        public void Prometion(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("get_promotion_list", null, callback);
        }

        public void PigBank(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("get_money_box", null, callback);
        }

        public void InBox(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("inbox_message_list", null, callback);
        }

        /// <summary>
        /// message_id picks which inbox message is collected.
        /// </summary>
        public void InBoxCollectCoins(int messageID, MessageCallback callback)
        {
            JsonData data = new JsonData();

            data["message_id"] = messageID;

            TcpClient.Instance.SocketSend("inbox_collect_coins", data, callback);
        }

        public void TimingBonusGame(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("enter_timing_bonus_game", null, callback);
        }

        /// <summary>
        /// The callback is optional, and both names are sent exactly as given.
        /// </summary>
        public void FaceBook(string fbId, string fbName, MessageCallback callback = null)
        {
            JsonData data = new JsonData();
            data["facebook_id"] = fbId;
            data["facebook_name"] = fbName;

            TcpClient.Instance.SocketSend("facebook_bind", data, callback);
        }

        /// <summary>
        /// rewardType is sent as bonus_type.
        /// </summary>
        public void RewardCollect(string rewardType, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["bonus_type"] = rewardType;

            TcpClient.Instance.SocketSend("collect_bonus", data, callback);
        }

        /// <summary>
        /// int.Parse throws on a null, non-numeric or out-of-range ItemId before anything is
        /// enqueued, so the caller gets the exception and no request goes out. The receipt data and
        /// the signature are passed through as plain strings.
        /// </summary>
        public void Purchase(string ItemId, string purchaseType, string purchaseData, string signature, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["item_id"] = int.Parse(ItemId);
            data["purchase_type"] = purchaseType;
            data["purchase"] = purchaseData;
            data["signature"] = signature;

            TcpClient.Instance.SocketSend("payment_comeback", data, callback);
        }

        /// <summary>
        /// Same payload and the same ItemId parsing as Purchase; only the command name differs.
        /// </summary>
        public void IosPurchase(string ItemId, string purchaseType, string purchaseData, string signature, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["item_id"] = int.Parse(ItemId);
            data["purchase_type"] = purchaseType;
            data["purchase"] = purchaseData;
            data["signature"] = signature;

            TcpClient.Instance.SocketSend("ios_payment_comeback", data, callback);
        }

        /// <summary>
        /// The channel is fixed to android for every token.
        /// </summary>
        public void FCM(string token, MessageCallback callback = null)
        {
            JsonData data = new JsonData();
            data["deviceflag"] = token;
            data["devicechannel"] = "android";

            TcpClient.Instance.SocketSend("bind_fcm", data, callback);
        }

        /// <summary>
        /// Unlike Purchase, ItemId is already an int here, and purchase is a nested object that
        /// holds the access token, payer id and payment id.
        /// </summary>
        public void PayPalPurchase(int ItemId, string purchaseType, string access_token,string payer_id,string paymentid, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["item_id"] = ItemId;

            data["purchase_type"] = purchaseType;
            JsonData json = new JsonData();
            json["access_token"] = access_token;
            json["payer_id"] = payer_id;
            json["payment_id"] = paymentid;
            data["purchase"] = json;
            TcpClient.Instance.SocketSend("paypal_payment_comeback", data, callback);
        }
        public void Email_Bind(string email, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["email"] = email;

            TcpClient.Instance.SocketSend("email_bind", data, callback);
        }

        /// <summary>
        /// itemid picks which monthly VIP item is collected.
        /// </summary>
        public void Collect_Month_VIP(int itemid, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["item_id"] = itemid;

            TcpClient.Instance.SocketSend("collect_month_vip", data, callback);
        }

        /// <summary>
        /// Passes any command and payload straight through, for requests that have no dedicated
        /// method here.
        /// </summary>
        public void SendExtraData(string cmd ,JsonData data ,MessageCallback callback)
        {
            TcpClient.Instance.SocketSend(cmd, data, callback);
        }

        /// <summary>
        /// Reports how long a named load took. time is sent as the float the caller gives, in the
        /// caller's unit.
        /// </summary>
        public void LoadingTime(string name ,float time ,MessageCallback callback = null)
        {
            JsonData data = new JsonData();
            data["loading_name"] = name;
            data["time"] = time;

            TcpClient.Instance.SocketSend("loading_time", data, callback);
        }

        public void SendVipRoomJackpot(MessageCallback callback)
        {
            TcpClient.Instance.SocketSend("get_vip_jackpot_info", null, callback);
        }

        /// <summary>
        /// The code is sent exactly as given, with no checks here.
        /// </summary>
        public void RedeemCode(string code, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["code"] = code;

            TcpClient.Instance.SocketSend("redeem_code", data, callback);
        }

        /// <summary>
        /// version tells the server which questionnaire the bonus is for.
        /// </summary>
        public void CollectQuestionnaire(string version, MessageCallback callback)
        {
            JsonData data = new JsonData();
            data["version"] = version;

            TcpClient.Instance.SocketSend("collect_questionnaire_bonus", data, callback);
        }
    }
}
