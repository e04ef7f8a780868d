using System.Collections.Generic;
using System.Linq;
using TalviVan;
using TalviVan.coyotewild;
using TalviVan.finegold;
using TalviVan.lions100;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// The themes whose trigger counts the free spins won (5 columns of 3 rows; 0 is the scatter,
    /// 1 the wild): CleoQueen, DolphinRiches, MagicOfShaman, Lions100, CoyoteWild and FineGold.
    /// </summary>
    public class CountFreeSpinThemesTests
    {
        /// <summary>Three scatters on the columns 1 to 3 and three free spins.</summary>
        const string ThreeScatters = "{\"item_list\":[[3,4,6],[0,5,7],[5,0,8],[6,7,0],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0,\"free_spin_count\":3}";

        const string NoScatter = "{\"item_list\":[[3,4,6],[4,5,7],[5,6,8],[6,7,9],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0}";

        static int SpinsSent(GameSession session) { return session.Server.Received("slots_spin"); }

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 30); }

        /// <summary>Spins the trigger and waits for the start button of its panel.</summary>
        static void Trigger(GameSession session, string trigger)
        {
            GameSession.SetTestData(trigger);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => Object.FindObjectOfType<TriggerFreeSpin>() != null));
            session.WaitForButton("start");
        }

        /// <summary>Plays the free spins down (spins of them after the trigger) and collects.</summary>
        static void PlayDownAndCollect(GameSession session, int triggerSpin, int spins, string rest = NoScatter)
        {
            // Drawn spins may win more free spins by chance.
            GameSession.SetTestData(rest);
            session.WaitForButton("collect", 60);
            Assert.Equal(spins, SpinsSent(session) - triggerSpin);
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
        }

        /// <summary>The trigger, its start button, three free spins and the statement.</summary>
        static void PlayFreeSpins(GameSession session, string trigger)
        {
            Trigger(session, trigger);
            int triggerSpin = SpinsSent(session);
            session.Click("start");
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
            PlayDownAndCollect(session, triggerSpin, 3);
        }

        static SpinResult Columns(params int[][] ids)
        {
            return new SpinResult(ids.Select(column => column.Select(id => new Item(new Symbol(id, null, 1, null, null, 0, null, 0, 0, 0))).ToList()).ToList());
        }

        [Theory]
        [InlineData("CleoQueen")]
        [InlineData("DolphinRiches")]
        public void TheTriggerHidesThePlayFrameUntilStartAndTheFreeSpinsPlay(string theme)
        {
            using (var session = Enter(theme))
            {
                GameObject playPlane = Find("playPlane");
                Trigger(session, ThreeScatters);
                Assert.False(playPlane.activeSelf);
                int triggerSpin = SpinsSent(session);
                session.Click("start");
                Assert.True(playPlane.activeSelf);
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                PlayDownAndCollect(session, triggerSpin, 3);
            }
        }

        [Fact]
        public void MagicOfShamanShowsItsLinesOfAllRowsAsOneWinAndPlaysItsFreeSpins()
        {
            using (var session = Enter("MagicOfShaman"))
            {
                // Symbol 2 on the middle row of the columns 0 to 2: the lines 118 to 126 of the 243
                // (0-based 117 + n, the rows written in base 3) each pay 243 line bets.
                string lines = string.Join(",", Enumerable.Range(118, 9).Select(n => "[" + n + ",2,3,243]"));
                GameSession.SetTestData("{\"item_list\":[[3,2,6],[4,2,7],[5,2,8],[6,7,9],[7,8,10]],\"hit_lines\":[" + lines + "],\"total_wins\":22500,\"win_ratio\":9}");
                long coins = session.Server.GetCoins(session.DeviceId);
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => PlayBarUIController.Instance.AllLineWinsText.text == "wins 2,500 (x9)"));
                Assert.Equal("3", PlayBarUIController.Instance.AllLineCountText.text);
                Assert.Equal(22500, ThemeSession.Instance.SpinResult.HitLines.Single().GetWinCoins());
                Assert.Equal(coins - 2500 + 22500, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Idle()));

                PlayFreeSpins(session, ThreeScatters);
            }
        }

        [Fact]
        public void Lions100ShowsItsExtraSpinsOnARetriggerAndItsFreeWild()
        {
            using (var session = Enter("Lions100"))
            {
                // Scatters from the left on the columns 0 to 2, and the wild 1.
                string trigger = "{\"item_list\":[[0,1,6],[0,5,7],[0,4,8],[6,7,9],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0,\"free_spin_count\":3}";
                Trigger(session, trigger);
                int triggerSpin = SpinsSent(session);
                session.Click("start");
                // The first free spin wins three more: its panel shows, then the spins go on.
                Assert.True(session.RunUntil(() => SpinsSent(session) == triggerSpin + 1));
                GameSession.SetTestData(NoScatter);
                // Its own panel, beside the play bar's base panel (the shared one opens in TopView).
                GameObject extra = null;
                Assert.True(session.RunUntil(() => (extra = Find("slots__lions100__prefabs__extra_trigger_free(Clone)")) != null
                    && extra.transform.parent == PlayBarUIController.Instance.basePanel.parent));
                Assert.Equal(13, ThemeSession.Instance.SpinResult.GetItemList(0)[1].symbol.ItemID);
                Assert.False(BottomBarUIController.Instance.mButton_Spin.interactable);
                Assert.True(session.RunUntil(() => extra == null));
                PlayDownAndCollect(session, triggerSpin, 6);
            }
        }

        [Fact]
        public void Lions100SpeedsUpOnlyTheFirstThreeColumnsAfterScattersFromTheLeft()
        {
            var helper = new Lions100RotaionUnitHelper();
            SpinResult twoScatters = Columns(new[] { 0, 5, 6 }, new[] { 7, 0, 8 }, new[] { 0, 2, 3 }, new[] { 0, 4, 5 }, new[] { 6, 7, 8 });
            Assert.True(helper.IsSpeedUp(twoScatters, 2));
            Assert.False(helper.IsSpeedUp(twoScatters, 3));
            Assert.False(helper.IsSpeedUp(twoScatters, 4));
            Assert.False(helper.IsSpeedUp(Columns(new[] { 2, 5, 6 }, new[] { 7, 0, 8 }, new[] { 0, 2, 3 }), 2));
        }

        [Fact]
        public void CoyoteWildPlaysItsFreeSpinsOnTheFreeSymbolsTwelveAbove()
        {
            using (var session = Enter("CoyoteWild"))
            {
                Trigger(session, ThreeScatters);
                int triggerSpin = SpinsSent(session);
                session.Click("start");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                // The reels left from the trigger now show the free symbols: the scatter at (1, 0) is 12.
                Assert.Equal(12, RotationController.Instance.GetItemImage(1, 0).Item.symbol.ItemID);
                // The first free spin wins three more: its result comes as the normal symbols and is
                // read twelve above, and the free-spin hit plays the free scatters.
                Assert.True(session.RunUntil(() => SpinsSent(session) == triggerSpin + 1));
                GameSession.SetTestData(NoScatter);
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<CoyoteWildFreeSpinHitPlayer>() != null
                    && RotationController.Instance.GetItemImage(1, 0).Image.GetComponent<FrameAnimation>() != null));
                Assert.Equal(new[] { 12, 17, 19 }, ThemeSession.Instance.SpinResult.GetItemList(1).Select(item => item.symbol.ItemID));
                PlayDownAndCollect(session, triggerSpin, 6);
            }
        }

        [Fact]
        public void CoyoteWildCountsBothScattersAndNeverSpeedsUpItsLastColumn()
        {
            var helper = new CoyoteWildRotationUnitHelper();
            Assert.True(helper.IsScatter(0) && helper.IsScatter(12) && !helper.IsScatter(1));
            SpinResult freeScatters = Columns(new[] { 13, 14, 15 }, new[] { 12, 16, 17 }, new[] { 18, 12, 19 }, new[] { 20, 21, 12 }, new[] { 13, 14, 15 });
            Assert.True(helper.IsSpeedUp(freeScatters, 3));
            Assert.False(helper.IsSpeedUp(freeScatters, 4));
        }

        [Fact]
        public void FineGoldShowsItsJackpotsCountsItsFreeSpinsAndSpeedsUpAfterFiveScatters()
        {
            using (var session = Enter("FineGold"))
            {
                Assert.True(session.RunUntil(() => Find("JackpotBar") != null && Find("grand").GetComponent<Text>().text == "2,000,000"));
                Assert.Equal("5,000", Find("mini").GetComponent<Text>().text);
                Assert.IsType<FineGoldJackpotUIController>(JackPotUIController.GetInstance());

                var unit = RotationController.Instance.GetComponentsInChildren<FineGoldRotationUnit>()[0];
                SpinResult fiveScatters = Columns(new[] { 0, 0, 6 }, new[] { 0, 5, 7 }, new[] { 0, 0, 8 }, new[] { 6, 7, 9 }, new[] { 7, 8, 10 });
                Assert.True(unit.IsSpeedUp(3, fiveScatters) && unit.IsSpeedUp(4, fiveScatters));
                Assert.False(unit.IsSpeedUp(2, fiveScatters));
                Assert.False(unit.IsSpeedUp(3, Columns(new[] { 0, 0, 6 }, new[] { 0, 5, 7 }, new[] { 0, 4, 8 })));

                // Six scatters; the trigger shows the count won.
                Trigger(session, "{\"item_list\":[[0,0,6],[0,5,7],[0,0,8],[6,7,0],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0,\"free_spin_count\":3}");
                Assert.Equal("3", Find("times").GetComponent<Text>().text);
                int triggerSpin = SpinsSent(session);
                session.Click("start");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                // The theme's results carry its jackpots, as its drawn ones do.
                PlayDownAndCollect(session, triggerSpin, 3, NoScatter.Replace("}", ",\"jackpot_info\":{\"mini\":5000,\"minor\":50000,\"major\":500000,\"grand\":2000000}}"));
                Assert.True(session.RunUntil(() => Find("grand").GetComponent<Text>().text == "2,000,000"));
            }
        }
    }
}
