using TalviVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.OwnReelThemesTests;
using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// BigKangaroo (0 the kangaroo wild, 1 the bonus that wins free spins) and ButterflyKiss (0 the
    /// scatter, 1 the wild), each 5 columns of 3 rows, entered by a player of level 40.
    /// </summary>
    public class BigKangarooAndButterflyKissTests
    {
        const string Win = "{\"item_list\":[[3,2,6],[4,2,7],[5,2,8],[6,2,9],[7,2,3]],\"hit_lines\":[[1,2,5,50000]],\"total_wins\":50000,\"win_ratio\":2}";
        const string KangarooFree = "{\"item_list\":[[1,4,6],[3,1,7],[5,6,1],[6,7,9],[7,8,3]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":5,\"wild_wins\":1200}";
        /// <summary>Kangaroos on the first and the last reel.</summary>
        const string Kangaroos = "{\"item_list\":[[0,4,6],[3,5,7],[5,6,8],[6,7,9],[7,0,3]],\"hit_lines\":[],\"total_wins\":0}";
        const string Choose = "{\"item_list\":[[0,7,8],[9,0,6],[7,8,0],[6,9,3],[8,7,9]],\"hit_lines\":[],\"total_wins\":0,\"choose_free_spin\":1}";

        static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

        /// <summary>The special feature plays (the kangaroos' lightning).</summary>
        static bool Lightning() { return AnimationChain.GetInstance().animationState == AnimationState.SpecialFeature; }

        /// <summary>Plays the free round to its statement (on the spins' test data), collects and waits for normal play.</summary>
        static void FinishFreeSpins(GameSession session)
        {
            session.WaitForButton("collect", 120);
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
        }

        [Fact]
        public void BigKangarooPaysALineAndItsBonusStartsFiveFreeSpinsWhereLightningStrikesTheKangaroos()
        {
            using (var session = Enter("BigKangaroo"))
            {
                long coins = session.Server.GetCoins(session.DeviceId);
                Spin(session, Win);
                Assert.True(session.RunUntil(() => TextOf("Label_Win") == "$50,000"));
                Assert.Equal(coins - ThemeSession.Instance.TotalBets + 50000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(Idle));

                Spin(session, KangarooFree);
                Assert.Equal(1, ThemeSession.Instance.SpinResult.ChooseFreeSpin);
                Assert.Equal(0, ThemeSession.Instance.SpinResult.FreeSpinCount);
                session.WaitForButton("start", 30);
                GameSession.SetTestData(Kangaroos);
                session.Click("start");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                // The server's free spins came as a choice, which start turns into 5 spins.
                Assert.Equal(5, ThemeSession.Instance.FreeSpinCount());
                // The feature panel shows the wilds' wins of the trigger once the first free spin starts.
                Assert.True(session.RunUntil(() => Find("value") != null && TextOf("value") == "1,200"));
                Assert.Equal("+0", TextOf("count"));
                Assert.True(session.RunUntil(Lightning, 30));
                FinishFreeSpins(session);
                Assert.Equal(2 + 5, session.Server.Received("slots_spin"));
                Assert.All(RotationController.Instance.FindItemImageList(0), kangaroo => Assert.Equal("slots__bigkangaroo__symbol__bigkangaroo_00", kangaroo.Image.overrideSprite.name));
            }
        }

        [Fact]
        public void BigKangarooFreeSpinsLeftUnstartedAreOfferedAgainOnEnteringAndLightningOnlyStrikesInFreeSpins()
        {
            using (var session = Enter("BigKangaroo"))
            {
                bool struck = false;
                GameSession.SetTestData(Kangaroos);
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => (struck |= Lightning()) || ThemeSession.Instance.SpinResult != null && Idle()));
                Assert.False(struck);

                Spin(session, KangarooFree);
                session.WaitForButton("start", 30);
                session.Quit();
                session.Start();
                session.WaitForLobby();
                session.EnterTheme("BigKangaroo");
                // The batch the server still holds (5 of 5 left) comes back as a choice: start plays its 5.
                Assert.Equal(5, JsonUtil.GetInt(ThemeSession.Instance._FreeSpinInfo.GetCurFreeSpinExtraData(), "free_count"));
                session.WaitForButton("start", 30);
                GameSession.SetTestData(Kangaroos);
                int spins = session.Server.Received("slots_spin");
                session.Click("start");
                Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") > spins && ThemeSession.Instance.SpinResult != null && Idle(), 30));
                Assert.Equal(4, ThemeSession.Instance.FreeSpinLeft());
                // The wilds' wins of the trigger come back with the batch.
                Assert.True(session.RunUntil(() => Find("value") != null && TextOf("value") == "1,200"));
            }
        }

        const string Plain = "{\"item_list\":[[6,7,9],[7,8,2],[8,9,6],[9,2,7],[2,6,8]],\"hit_lines\":[],\"total_wins\":0}";

        /// <summary>The server refuses a count choice: the counts come back, the bonus button does not.</summary>
        static void RefusedChoiceGivesBackOnlyTheCounts(GameSession session)
        {
            session.Server.FailNext("slots_feature_game", 1);
            session.Click("free_choose_btn_5");
            session.WaitForButton("free_choose_btn_5", 30);
            Assert.False(Find("free_choose_btn_random").GetComponent<Button>().interactable);
        }

        [Fact]
        public void ButterflyKissChoosesItsFreeSpins()
        {
            using (var session = Enter("ButterflyKiss"))
            {
                Spin(session, Choose);
                session.WaitForButton("free_choose_btn_5", 30);
                Assert.False(Find("free_choose_btn_random").GetComponent<Button>().interactable);
                // This entry has no bonus button to give back.
                RefusedChoiceGivesBackOnlyTheCounts(session);
                GameSession.SetTestData(Plain);
                session.Click("free_choose_btn_5");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                Assert.Equal(5, ThemeSession.Instance.FreeSpinCount());
                Assert.True(session.RunUntil(() => Find("normalFree") != null));
                Assert.Equal("X0", TextOf("normalFree"));
                FinishFreeSpins(session);
                Assert.Equal(1 + 5, session.Server.Received("slots_spin"));
            }
        }

        [Fact]
        public void ButterflyKissBonusPaysItsCoinsBeforeTheChoiceAndABonusRetriggerShowsOnTheFreeGamePanel()
        {
            using (var session = Enter("ButterflyKiss"))
            {
                string bonus = Choose.Replace("}", ",\"butterflybonus\":1}");
                Spin(session, bonus);
                session.WaitForButton("free_choose_btn_random", 30);
                Assert.False(Find("free_choose_btn_5").GetComponent<Button>().interactable);
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("free_choose_btn_random");
                // The bonus is paid and counted up; then the counts can be chosen.
                session.WaitForButton("free_choose_btn_5", 30);
                long prize = session.Server.GetCoins(session.DeviceId) - coins;
                Assert.True(prize > 0);
                Assert.Equal(session.Server.GetCoins(session.DeviceId), EvleRio.UserData.user.GetCoins());
                Assert.True(session.RunUntil(() => TextOf("butterflyBonusText") == string.Format("{0:0,0}", prize)));
                // Once the bonus is paid only the counts are left.
                RefusedChoiceGivesBackOnlyTheCounts(session);
                GameSession.SetTestData(bonus);
                session.Click("free_choose_btn_5");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                // The first free spin wins another bonus round: the panel counts it beside the one in play.
                Assert.True(session.RunUntil(() => Find("featureFree") != null && TextOf("featureFree") == "X1", 30));
                Assert.Equal("X0", TextOf("normalFree"));
            }
        }
    }
}
