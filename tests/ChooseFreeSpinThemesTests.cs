using System.Text.Json.Nodes;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// The themes whose free spins are chosen (slots_feature_game): GodOfWealth, DragonsDeluxe,
    /// Fortune88, GoldenFrog, GoldenRhino and WayOfFortune. Each is 5 columns of 3 rows; 0 is the
    /// scatter, 1 the wild.
    /// </summary>
    public class ChooseFreeSpinThemesTests
    {
        const string Choose = "{\"item_list\":[[0,7,8],[9,0,6],[7,8,0],[6,9,10],[8,7,9]],\"hit_lines\":[],\"total_wins\":0,\"choose_free_spin\":1}";
        /// <summary>No win and none of the symbols (0 to 5) that some of these themes count as scatters.</summary>
        const string Plain = "{\"item_list\":[[6,7,9],[7,8,10],[8,9,6],[9,10,7],[10,6,8]],\"hit_lines\":[],\"total_wins\":0}";
        /// <summary>Plain with a wild on the first reel's top.</summary>
        const string WildFirst = "{\"item_list\":[[1,7,9],[7,8,10],[8,9,6],[9,10,7],[10,6,8]],\"hit_lines\":[],\"total_wins\":0}";

        static string SpriteOf(string name) { return Find(name)?.GetComponent<Image>().overrideSprite?.name ?? ""; }

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 40); }

        /// <summary>Spins the result and waits for the button of the panel it opens.</summary>
        static void Trigger(GameSession session, string result, string button)
        {
            GameSession.SetTestData(result);
            session.Click("Button_Spin");
            session.WaitForButton(button, 30);
        }

        /// <summary>Plays the free spins to their statement, collects and waits for normal play.</summary>
        static void FinishFreeSpins(GameSession session)
        {
            session.WaitForButton("collect", 120);
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
        }

        [Fact]
        public void GodOfWealthChoosesItsFreeSpinsAndOpensTheRedEnvelopes()
        {
            using (var session = Enter("GodOfWealth"))
            {
                Trigger(session, Choose, "Btn_freespin_5");
                Assert.NotNull(Object.FindObjectOfType<ChooseFreeSpinFadeIn>());
                // Red envelopes (6) on the first and the last reel.
                GameSession.SetTestData(Plain);
                session.Click("Btn_freespin_5");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                Assert.Equal(5, ThemeSession.Instance.FreeSpinCount());
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TalviVan.godofwealth.GodOfWealthSpecialFeaturePlayer>() != null));
                FinishFreeSpins(session);
                Assert.Equal(1 + 5, session.Server.Received("slots_spin"));
            }
        }

        [Fact]
        public void DragonsDeluxeRevealsTheRandomPickAndItsWildTakesTheWildsPlace()
        {
            using (var session = Enter("DragonsDeluxe"))
            {
                Trigger(session, Choose, "free_choose_btn_random");
                // A refused choice lets the player choose again.
                session.Server.FailNext("slots_feature_game", 1);
                session.Click("free_choose_btn_random");
                session.WaitForButton("free_choose_btn_6", 30);
                GameSession.SetTestData(WildFirst);
                session.Click("free_choose_btn_random");
                // The reveal shows the count the server drew, found again from its wild multipliers.
                Assert.True(session.RunUntil(() => SpriteOf("times_Image").Contains("pops")));
                string count = SpriteOf("times_Image").Substring(SpriteOf("times_Image").LastIndexOf('_') + 1);
                Assert.Equal("slots__dragonsdeluxe__pops__choose_" + count + "_bottom", SpriteOf("substiting_image"));
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                Assert.Equal(int.Parse(count), ThemeSession.Instance.FreeSpinCount());
                Assert.True(session.RunUntil(() => ThemeSession.Instance.SpinResult?.GetItemList(0)[0].symbol.ItemID == 19));
            }
        }

        [Fact]
        public void Fortune88ShowsTheWildMultiplierAndPaysTheDiceBonusChosenInsteadOfFreeSpins()
        {
            using (var session = Enter("Fortune88"))
            {
                Trigger(session, Choose.Replace("}", ",\"wild_rewards\":\"true\",\"wild_multiplier\":3}"), "multiple_dice");
                Assert.Equal("x3", Find("beishu").GetComponent<Text>().text);
                GameSession.SetTestData(null);
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("multiple_dice");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TalviVan.fortune88.Fortune88DiceController>() != null));
                // A touch rolls each of the three stages (again by itself while a roll wins a new die); the centre die then rolls.
                for (int stage = 0; stage < 3; stage++)
                {
                    Assert.True(session.RunUntil(() => Find("touch") != null, 90));
                    session.Click("touch");
                }
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TalviVan.fortune88.Fortune88DiceController>() == null, 90));
                // Each stage's prize was counted onto the win, up to what the server paid.
                string paid = string.Format("${0:0,0}", session.Server.GetCoins(session.DeviceId) - coins);
                Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == paid));
                Assert.Equal(0, ThemeSession.Instance.FreeSpinCount());
                Assert.Equal(session.Server.GetCoins(session.DeviceId), EvleRio.UserData.user.GetCoins());
                Assert.True(session.RunUntil(Idle));
            }
        }

        [Fact]
        public void GoldenFrogSuperFreeSpinsAddSpinsToThePackageWhoseWildAndMultiplierShowInFreeSpins()
        {
            using (var session = Enter("GoldenFrog"))
            {
                Trigger(session, Choose.Replace("}", ",\"supper_free_spin\":\"True\"}"), "Btn_freespin_15");
                Assert.True(TalviVan.goldenfrog.GoldenFrog.GetIsSuper());
                GameSession.SetTestData(WildFirst.Replace("}", ",\"wild_multiplier\":8}"));
                session.Click("Btn_freespin_15");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController, 60));
                // The package of 15 with its wilds x5, x8, x10; super adds 5 spins and drops the x5.
                Assert.Equal(15 + 5, ThemeSession.Instance.FreeSpinCount());
                Assert.Equal(103, TalviVan.goldenfrog.GoldenFrog.GetWildID());
                Assert.False(TalviVan.goldenfrog.GoldenFrog.GetIsSuper());
                Assert.True(session.RunUntil(() => Find("label_mult") != null && Find("label_mult").GetComponent<Text>().text == "x8"));
                Assert.Equal(103, ThemeSession.Instance.SpinResult.GetItemList(0)[0].symbol.ItemID);
            }
        }

        /// <summary>Five scatters on line 2 (the top row) win 20 free spins: the three-way choice.</summary>
        const string Twenty = "{\"item_list\":[[0,7,8],[0,9,6],[0,8,9],[0,9,10],[0,7,9]],\"hit_lines\":[[2,0,5,5000]],\"total_wins\":5000,\"free_spin_count\":20}";

        [Fact]
        public void GoldenRhinoFeatureButtonOffersTheCashPrizeForTheSpinsLeft()
        {
            using (var session = Enter("GoldenRhino"))
            {
                GameSession.SetTestData(Twenty);
                session.Click("Button_Spin");
                // The scatters on the line run before the choice.
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TalviVan.goldenrhino.GoldenRhinoSpecialHitLineItemsPlayer>() != null));
                session.WaitForButton("Button_2", 30);
                Assert.Equal("20", Find("freespinCount").GetComponent<Text>().text);
                Assert.Equal("5", Find("superCount").GetComponent<Text>().text);
                GameSession.SetTestData(Plain);
                session.Click("Button_2");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController && Find("FeatureButton") != null));
                session.Click("FeatureButton/featureBtn");
                // After the spin the choice comes again, for the spins left.
                session.WaitForButton("Button_1", 30);
                Assert.Equal(19, ThemeSession.Instance.FreeSpinLeft());
                session.Click("Button_1");
                session.WaitForButton("Btn_Collect", 30);
                session.Click("Btn_Collect");
                Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
                Assert.Equal(0, ThemeSession.Instance.FreeSpinCount());
                Assert.Equal(session.Server.GetCoins(session.DeviceId), EvleRio.UserData.user.GetCoins());
            }
        }

        [Fact]
        public void GoldenRhinoSuperFreeSpinsAreAQuarterAndARetriggerShowsItsExtraSpins()
        {
            using (var session = Enter("GoldenRhino"))
            {
                Trigger(session, Twenty, "Button_3");
                GameSession.SetTestData("{\"item_list\":[[0,7,8],[9,0,6],[7,8,0],[6,9,10],[8,7,9]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":3}");
                session.Click("Button_3");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController && ThemeSession.Instance.FreeSpinCount() == 5));
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<TalviVan.goldenrhino.GoldenRhinoExtraFreeSpin>() != null, 30));
                Assert.True(session.RunUntil(() => Find("count") != null && Find("count").GetComponent<Text>().text == "3"));
                Assert.Equal(5 + 3, ThemeSession.Instance.FreeSpinCount());
            }
        }

        [Fact]
        public void WayOfFortunePlaysTheWildBonusAndItsSuperFreeSpinsAreTripled()
        {
            using (var session = Enter("WayOfFortune"))
            {
                // Three x3 wilds (2) on the middle reel.
                GameSession.SetTestData(Twenty.Replace("[0,8,9]", "[2,2,2]"));
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Find("Wild_Bonus") != null));
                session.WaitForButton("Button_3", 30);
                GameSession.SetTestData(Plain);
                session.Click("Button_3");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController && Find("Tripled") != null));
                Assert.True(session.RunUntil(() => ThemeSession.Instance.FreeSpinCount() == 20 / 4));
                FinishFreeSpins(session);
                Assert.Null(Find("Tripled"));
            }
        }
    }
}
