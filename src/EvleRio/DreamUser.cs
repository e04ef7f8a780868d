/*
 * Client-side model of the player account. UpdateData and UpdateUserLevel fill it from server
 * JSON, and AddCoins, SetCoins, SpinOneMore and AddPaymentCount then change it locally without a
 * server round trip. The user id is mirrored into PlayerPrefs so GetUserID can answer before the
 * first update. A PlayerPrefs login counter kept by Login drives IsFirstLogin, and IsAdUser
 * combines payment count, store readiness and account age.
 */
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;
using PritaTra;
using EvleRio;
using TalviVan;

namespace EvleRio
{
    public class DreamUser : IUser
    {
        private int Id;

        private long Coins;

        private string Name;

        private int Level;

        private long Exp = 0;

        private long Total_exp;

        private int Spin_times;

        private int Ad_user;

        private int timing_bonus;

        private long Createtime;

        private long Payment_count;

        public void UpdateData(JsonData data)
        {
            this.timing_bonus = JsonUtil.GetInt(data, "timing_bonus");

            Debug.Log("更新user信息，timing_bonus:" + this.timing_bonus);

            // Everything except timing_bonus lives under "user_info"; if that object is absent the
            // fields keep their previous values, yet the id is still written to PlayerPrefs below.
            JsonData user_info = JsonUtil.GetJsonData(data, "user_info");

            if (user_info != null)
            {
                Id = JsonUtil.GetInt(user_info, "user_id");
                Name = data["user_info"]["name"].ToString();
                Coins = JsonUtil.GetLong(user_info, "coins");
                Level = JsonUtil.GetInt(user_info, "level", 1);

                Exp = JsonUtil.GetLong(user_info, "exp");
                Total_exp = JsonUtil.GetLong(user_info, "exp_full", 2000);
               

                // The server sends the account age in seconds, converted here to an absolute
                // creation time: with now = 1,000,000 and create_seconds = 86,400, Createtime
                // becomes 913,600.
                Createtime = TimeUtils.GetCurrentTimeUnix() - JsonUtil.GetLong(user_info, "create_seconds");
                Spin_times = JsonUtil.GetInt(user_info, "spintimes");

                Payment_count = JsonUtil.GetLong(user_info, "paymentcount");

                UserData.faceBook.SetFaceBookID(JsonUtil.GetString(user_info, "fb_id", null));

                if (Createtime == 0)
                {
                    Createtime = TimeUtils.GetCurrentTimeUnix();
                }
            }

            PlayerPrefs.SetInt("user_id", Id);

            GameManager.Instance.SetUserId();
        }

        public void UpdateFaceBookData(string fb_Id)
        {
            UserData.faceBook.SetFaceBookID(fb_Id);
        }

        public void AddCoins(long coins)
        {
            Debug.Log("给用户数据中加钱：" + coins);
            Coins = Coins + coins;
        }

        public void SetCoins(long coins)
        {
            Coins = coins;
        }

        public bool IsFirstLogin()
        {
            int login_time = PlayerPrefs.GetInt("user_login_time", 0);

            // Login increments the counter, so this stays true after the first Login (count 1) and
            // turns false from the second (count 2).
            return !(login_time > 1);
        }

        public float GetUserLevelPercent()
        {
            Debug.Log("用户lev百分比：" + (1.0f - ((float)Exp / (float)Total_exp)));

            // Returns the fraction of the level still left: Exp 500 of Total_exp 2000 gives 1 -
            // 0.25 = 0.75.
            return 1.0f - ((float)Exp / (float)Total_exp);
        }

        public void AddPaymentCount()
        {
            Payment_count++;
        }

        public int GetUserID()
        {
            // Id is zero until UpdateData runs, so this falls back to the id UpdateData last
            // saved.
            if (Id == 0)
            {
                return PlayerPrefs.GetInt("user_id", 0);
            }

            return Id;
        }

        public long GetCoins()
        {
            return Coins;
        }

        public string GetUserName()
        {
            return Name;
        }

        public int GetUserLevel()
        {
            return Level;
        }

        public long GetUserExp()
        {
            return Exp;
        }

        public int GetSpinTimes()
        {
            return Spin_times;
        }

        public void UpdateUserLevel(JsonData jsonData)
        {
            Level = JsonUtil.GetInt(jsonData, "lev", 1);
            Exp = JsonUtil.GetLong(jsonData, "exp");
            // Reads "fullexp" with no default, while UpdateData reads "exp_full" with a default of
            // 2000.
            Total_exp = JsonUtil.GetLong(jsonData, "fullexp");
        }

        public void SpinOneMore()
        {
            Spin_times++;
        }

        public bool IsAdUser()
        {
            if (Payment_count > 0) { return false; }
            if (!Purchase.Instance.IsProductInitialized) { return true; }
            // Integer division by 86400 keeps only whole days, so the account must be at least
            // eight full days old: 7.9 days gives 7 and the result is false.
            return ((TimeUtils.GetCurrentTimeUnix() - Createtime) / 86400) > 7;
        }

        public void Login()
        {
            var login_time = PlayerPrefs.GetInt("user_login_time", 0);
            PlayerPrefs.SetInt("user_login_time", login_time + 1);
        }

        public long GetCreateTime()
        {
            return Createtime;
        }

		public long GetLevelUpCoins()
		{
            return 0;
		}

        public void UpdateLevelUpData(JsonData jsonData)
        {
            
        }
    }
}
