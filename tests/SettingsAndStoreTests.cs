/*
 * Covers the lobby's side features through a GameSession: the settings panel and music toggle,
 * platform hand-offs, the rate-us prompt, Facebook binding and its reward, the shop, the piggy
 * bank, a promotion and the switch to the test server. State that must outlive a run is checked in
 * PlayerPrefs, or across session.Quit followed by a new start. Money is checked on both sides, the
 * server's balance and the chips label with group separators, to show a purchase or reward is
 * credited exactly once.
 */
using EvleRio;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SettingsAndStoreTests
    {
        static GameObject Find(string name) { return GameObject.Find(name); }
        static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

        [Fact]
        public void SettingsOpenAndCloseAndTheMusicSettingIsKeptAcrossARestart()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                var page = Find("setting").transform;
                session.Click("setting_btn");
                // The page slides to x = -354 when open and back to 0 when the dark overlay is
                // clicked. Exact float equality means the slide must end exactly on those values.
                Assert.True(session.RunUntil(() => page.localPosition.x == -354f));
                Assert.True(Find("dark").activeSelf);
                session.Click("audio");
                // After the audio click the music state is on.
                Assert.True(AudioCtrl.GetInstance().GetMusicState());
                session.Click("dark");
                Assert.True(session.RunUntil(() => page.localPosition.x == 0f));

                // After quitting and re-entering, both the music state and the toggle must still
                // be on.
                session.Quit();
                session.EnterLobby();
                Assert.True(session.RunUntil(() => Find("audio") != null));
                Assert.True(AudioCtrl.GetInstance().GetMusicState());
                Assert.True(Find("audio").GetComponent<Toggle>().isOn);
            }
        }

        [Fact]
        public void RateUsSupportAndTermsAreHandedToThePlatform()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                var logged = new System.Collections.Generic.List<string>();
                Application.logMessageReceived += (text, trace, type) => logged.Add(text);
                session.Click("rate_us_btn");
                session.Click("support");
                session.Click("termsofservice");
                var links = new[] { "CommentApp", "SendEmails", "ToTerms0fService" };
                // The three clicks must log these names in this order, among whatever else is
                // logged.
                Assert.Equal(links, logged.FindAll(l => System.Array.IndexOf(links, l) >= 0));
            }
        }

        [Fact]
        public void TheRateUsPromptOpensAfterEnoughSpinsAndRatingIsKept()
        {
            using (var session = new GameSession(data =>
            {
                // A spin range of 0–100, intervals of 1 and a win ratio of 0 are set so the prompt
                // is expected after the first spin in Wolves.
                data["update_info"]["spin_range"] = new System.Text.Json.Nodes.JsonArray(0, 100);
                data["update_info"]["spin_intervals"] = new System.Text.Json.Nodes.JsonArray(1, 1);
                data["update_info"]["win_ratio"] = 0;
            }))
            {
                session.EnterLobby();
                session.EnterTheme("Wolves");
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<RateUsPop>() != null && Find("rate_btn") != null));
                session.Click("rate_btn");
                // Rating stores RateUs = 1 and the spin count at that time as a string.
                Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
                Assert.Equal(UserData.user.GetSpinTimes().ToString(), PlayerPrefs.GetString("LastRateUsOpenTime"));
            }
        }

        [Fact]
        public void FacebookFromSettingsBindsTheTestUserAndKeepsTheReward()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                session.Click("facebook_btn");
                // Binding must store a positive reward in PlayerPrefs and send exactly one
                // facebook_bind.
                Assert.True(session.RunUntil(() => UserData.faceBook.IsBinded()));
                Assert.Equal("Test User", FaceBookData.GetLocalFBName());
                Assert.True(long.Parse(PlayerPrefs.GetString("facebook_reward")) > 0);
                Assert.Equal(1, session.Server.Received("facebook_bind"));
            }
        }

        [Fact]
        public void TheFirstLoadFacebookBindsRewardShowsInTheLobbyAndIsPaidOnceWhenCollected()
        {
            using (var session = new GameSession())
            {
                // Start runs from the beginning so the first-load facebookBtn can be clicked.
                session.Start();
                Assert.True(session.RunUntil(() => Find("facebookBtn") != null));
                session.Click("facebookBtn");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<RewardPanel>() != null && Find("collect_btn") != null));
                // While the reward panel is up the daily wheel is not shown, and the panel shows
                // 1,000,000.
                Assert.Null(Find("wheel"));
                Assert.Equal("1,000,000", TextOf("coins"));
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("collect_btn");
                Assert.True(session.RunUntil(() => TextOf("chips_text") == string.Format("{0:0,0}", coins + 1000000), 10));
                // Collecting credits exactly 1000000, both on the server and on the label.
                Assert.Equal(coins + 1000000, session.Server.GetCoins(session.DeviceId));

                // The next visit: no reward pending, the day's wheel opens at once.
                session.Quit();
                session.Start();
                Assert.True(session.RunUntil(() => Find("wheel") != null));
                Assert.Null(Object.FindObjectOfType<RewardPanel>());
                // On the next start the balance stays coins + 1000000, so the reward is not paid
                // twice.
                Assert.Equal(coins + 1000000, session.Server.GetCoins(session.DeviceId));
            }
        }

        [Fact]
        public void TheShopListsTheGoodsAnUnpaidPurchaseAddsNothingAndAPaidOneIsCredited()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("buy_coins_btn");
                // The shop is ready when item_list has one child per shop_list entry.
                Assert.True(session.RunUntil(() => Find("item_list") != null && Find("item_list").transform.childCount == LoadingGame_ShopCount()));
                session.Click("buy_btn");
                session.RunUntil(() => false, 1);
                // Without PayNextPurchase the purchase sends no payment_comeback and changes
                // neither balance.
                Assert.Equal(0, session.Server.Received("payment_comeback"));
                Assert.Equal(coins, session.Server.GetCoins(session.DeviceId));
                Assert.Equal(string.Format("{0:0,0}", coins), TextOf("chips_text"));

                UnityEngine.Purchasing.StandInStore.PayNextPurchase();
                session.Click("buy_btn");
                Assert.True(session.RunUntil(() => session.Server.Received("payment_comeback") == 1));
                // A paid purchase credits the first shop item's coins, and the test expects
                // buy_btn to be that item.
                long paid = coins + TalviVan.LoadingGame.shop_list[0].Coins;
                Assert.True(session.RunUntil(() => TextOf("chips_text") == string.Format("{0:0,0}", paid)));
                Assert.Equal(paid, session.Server.GetCoins(session.DeviceId));
            }
        }

        [Fact]
        public void ASpinWithTooFewCoinsOpensTheShopInTheTheme()
        {
            // With only 1000 coins the spin is expected to open the shop and send no slots_spin.
            using (var session = new GameSession(data => data["new_player"]["coins"] = 1000))
            {
                session.EnterLobby();
                session.EnterTheme("Wolves");
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Find("item_list") != null && Find("item_list").transform.childCount == LoadingGame_ShopCount()));
                Assert.Equal(0, session.Server.Received("slots_spin"));
            }
        }

        static int LoadingGame_ShopCount() { return TalviVan.LoadingGame.shop_list.Count; }

        [Fact]
        public void ThePiggyBankShowsItsCoinsAndBreakingItIsUnpaid()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                session.Click("pig_bank_btn");
                Assert.True(session.RunUntil(() => Find("break_btn") != null));
                // The label matches PigBank's coins, and breaking the bank sends no
                // payment_comeback within a second.
                Assert.Equal(string.Format("{0:0,0}", PigBank.GetInstance().coins), TextOf("coins"));
                session.Click("break_btn");
                session.RunUntil(() => false, 1);
                Assert.Equal(0, session.Server.Received("payment_comeback"));
            }
        }

        [Fact]
        public void APromotionWhoseRulesMatchShowsAfterTheDailyBonus()
        {
            using (var session = new GameSession())
            {
                // Coins are set to 500000 before entering, and again on server and client after
                // the wheel win, so the promotion rules see that balance when collect is clicked.
                // ThemeSale and its buy_btn_0 are expected.
                session.Server.SetCoins(session.DeviceId, 500000);
                session.EnterLobby();
                Assert.True(session.RunUntil(() => Find("wheel") != null));
                session.Click("wheel/spin");
                Assert.True(session.RunUntil(() => Find("collect_btn") != null && UserData.wheelData.GetWheelWins() > 0, 15));
                session.Server.SetCoins(session.DeviceId, 500000);
                UserData.user.SetCoins(500000);
                session.Click("collect_btn");
                Assert.True(session.RunUntil(() => PromotionCtrl.Instance != null, 15));
                Assert.Equal("ThemeSale", ProductPromotion.GetInstance().currentPromotion.name);
                Assert.NotNull(Find("buy_btn_0"));
            }
        }

        [Fact]
        public void TheBackdoorSwitchesToTheTestServerAndStartsAgain()
        {
            using (var session = new GameSession())
            {
                session.EnterLobby();
                // Clicking user_id opens the server chooser. Picking test and confirming switches
                // the server and restarts from the start scene, after which the version label ends
                // in (TEST).
                session.Click("user_id");
                Assert.True(session.RunUntil(() => Find("Button_test") != null));
                session.Click("Button_test");
                session.Click("Button_confirm");
                Assert.Equal("test", ServerHelper.GetServerName());
                Assert.True(session.RunUntil(() => Host.ActiveSceneName == "start"));
                session.WaitForLobby();
                Assert.True(session.RunUntil(() => Find("version") != null && TextOf("version").EndsWith("(TEST)")));
            }
        }
    }
}
