using System;
using System.Linq;
using TalviVan;
using TalviVan.buffalocharge;
using TalviVan.kingofsunset;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>BuffaloCharge and KingOfSunset: 5 columns of 3 rows, 25 lines. Each is entered by a player of level 40
    /// (KingOfSunset unlocks by level).</summary>
    public class BuffaloChargeAndKingOfSunsetTests
    {
        static AnimationState State() { return AnimationChain.GetInstance().animationState; }
        static string Bottom() { return Find("bottom_text").GetComponent<Text>().text; }

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 40); }

        /// <summary>Runs the spin's animations until the game is idle again; true if seen held on the way.</summary>
        static bool SeenUntilIdle(GameSession session, Func<bool> seen)
        {
            bool was = false;
            Assert.True(session.RunUntil(() => { was |= seen(); return Idle(); }, 30));
            return was;
        }

        // A spin that wins nothing, for the rest of a free round, so that no drawn spin wins more free spins.
        const string NoWin = "{\"item_list\":[[3,4,5],[6,7,8],[9,3,4],[5,6,7],[8,9,3]],\"hit_lines\":[],\"total_wins\":0}";

        /// <summary>Clicks start with firstFree (or NoWin) as the free round's first result and waits for that spin;
        /// answers the spins sent before.</summary>
        static int StartFreeSpins(GameSession session, string firstFree = NoWin)
        {
            session.WaitForButton("start", 30);
            GameSession.SetTestData(firstFree);
            int spins = session.Server.Received("slots_spin");
            session.Click("start");
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController && session.Server.Received("slots_spin") > spins));
            GameSession.SetTestData(NoWin);
            return spins;
        }

        /// <summary>Plays the rest of the free round, collects and waits for normal play; answers the free spins played
        /// since spins.</summary>
        static int FinishFreeSpins(GameSession session, int spins)
        {
            session.WaitForButton("collect", 60);
            int played = session.Server.Received("slots_spin") - spins;
            GameSession.SetTestData(null);
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
            return played;
        }

        // BuffaloCharge: 0 scatter, 1 wild, 2 the buffalo. Line 2 is the top row.
        const string BuffaloLine = "{\"item_list\":[[2,3,6],[1,4,7],[2,5,8],[6,7,9],[7,8,6]],\"hit_lines\":[[2,2,3,30000]],\"total_wins\":30000,\"win_ratio\":1}";
        const string BuffaloFree = "{\"item_list\":[[0,3,6],[4,0,7],[5,6,0],[6,7,9],[7,8,6]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":2}";

        [Fact]
        public void BuffaloChargeBuffaloLineChargesAndTheFreeSpinPanelShakesBeforeTheFreeRound()
        {
            using (var session = Enter("BuffaloCharge"))
            {
                long coins = session.Server.GetCoins(session.DeviceId);
                Spin(session, BuffaloLine);
                Assert.True(SeenUntilIdle(session, () => State() == AnimationState.SpecialItems));
                Assert.Equal(coins - ThemeSession.Instance.TotalBets + 30000, session.Server.GetCoins(session.DeviceId));

                Spin(session, BuffaloFree);
                Assert.True(session.RunUntil(() => State() == AnimationState.FreeSpinPanel && UnityEngine.Object.FindObjectOfType<ScreenShake>() != null, 30));
                Assert.True(ScreenShake.isshakeCamera);
                session.WaitForButton("start", 30);
                Assert.False(ScreenShake.isshakeCamera);
                Assert.Null(UnityEngine.Object.FindObjectOfType<ScreenShake>());
                Assert.Equal("2", Find("times").GetComponent<Text>().text);
                Assert.Equal(2, FinishFreeSpins(session, StartFreeSpins(session)));
            }
        }

        // The buffaloes stand on reels 1 to 3, but the line won is of the eagle (3).
        const string EagleLine = "{\"item_list\":[[2,3,6],[2,3,7],[2,3,8],[6,7,9],[7,8,6]],\"hit_lines\":[[1,3,3,20000]],\"total_wins\":20000,\"win_ratio\":1}";

        [Fact]
        public void BuffaloChargeChargesOnlyOnABuffaloLine()
        {
            using (var session = Enter("BuffaloCharge"))
            {
                Spin(session, EagleLine);
                Assert.False(SeenUntilIdle(session, () => State() == AnimationState.SpecialItems));
            }
        }

        // KingOfSunset: 0 the sun and 1 the lion are scatters, 2 wild; multiplier items show the symbol 100 + multiplier.
        const string SecondChanceWon = "{\"item_list\":[[0,3,6],[4,1,7],[5,6,8],[6,7,9],[7,8,6]],\"hit_lines\":[],\"total_wins\":0,\"is_second_chance\":1,\"second_chance\":1,\"free_spin_count\":2}";
        const string FreeRetrigger = "{\"item_list\":[[0,3,6],[4,0,7],[5,6,0],[6,7,9],[7,8,6]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":2}";

        const string Award = "slots__kingofsunset__prefabs__free_award(Clone)";

        /// <summary>The art the card shows, by its name in the theme's base folder.</summary>
        static string CardArt(int i)
        {
            Sprite art = Find("card_" + i).GetComponent<Image>().sprite;
            return art == null ? null : art.name.Replace("slots__kingofsunset__base__", "");
        }

        [Fact]
        public void KingOfSunsetSecondChanceWinsTheFreeSpinsAndAFreeRetriggerShowsItsAward()
        {
            using (var session = Enter("KingOfSunset"))
            {
                Spin(session, SecondChanceWon);
                Assert.True(session.RunUntil(() => Find("card_2") != null, 30));
                Assert.Equal("YOU WON THE SECOND CHANCE", Bottom());
                session.Click("card_2");
                Assert.Equal("YOU WON 2 FREE SPINS", Bottom());
                Assert.Equal("sec_scatter_true", CardArt(2));
                Assert.True(session.RunUntil(() => CardArt(1) == "sec_sorry_fail" && CardArt(3) == "sec_sorry_fail"));
                session.WaitForButton("start", 30);
                Assert.Null(Find("card_2"));
                Assert.Equal("2", Find("times").GetComponent<Text>().text);

                // The first free spin wins two more: the award shows them for a while and the round goes on.
                int spins = StartFreeSpins(session, FreeRetrigger);
                Assert.True(session.RunUntil(() => Find(Award) != null, 30));
                Assert.Equal("2", Find(Award).transform.Find("times").GetComponent<Text>().text);
                Assert.Equal(4, FinishFreeSpins(session, spins));
            }
        }

        const string SecondChanceLost = "{\"item_list\":[[0,3,6],[4,5,7],[5,6,8],[6,1,9],[7,8,6]],\"hit_lines\":[],\"total_wins\":0,\"is_second_chance\":1,\"second_chance\":0}";
        const string SuperFree = "{\"item_list\":[[0,3,6],[4,1,7],[5,6,0],[6,7,9],[7,8,6]],\"hit_lines\":[],\"total_wins\":0,\"supper_free_spin\":1,\"free_spin_count\":2}";

        [Fact]
        public void KingOfSunsetLostSecondChanceShowsTheScatterUnderAnotherCardAndSuperFreeSpinsStartFromThePowerFeature()
        {
            using (var session = Enter("KingOfSunset"))
            {
                Spin(session, SecondChanceLost);
                Assert.True(session.RunUntil(() => Find("card_1") != null, 30));
                session.Click("card_1");
                Assert.Equal("sec_sorry_true", CardArt(1));
                Assert.True(session.RunUntil(() => CardArt(2) != null && CardArt(3) != null));
                Assert.Equal(new[] { "sec_scatter_faill", "sec_sorry_fail" }, new[] { CardArt(2), CardArt(3) }.OrderBy(a => a));
                Assert.True(session.RunUntil(() => Find("card_1") == null && Idle()));
                Assert.Null(Find("start"));

                Spin(session, SuperFree);
                Assert.True(session.RunUntil(() => Find("slots__kingofsunset__prefabs__power_feature(Clone)") != null, 30));
                Assert.Null(Find("slots__kingofsunset__prefabs__trigger_free(Clone)"));
                Assert.Equal(2, FinishFreeSpins(session, StartFreeSpins(session)));
            }
        }

        // The sun on reel 1 and the lion on reel 2 win a scatter prize beside line 1; x1 multipliers are not shown.
        const string KingWin = "{\"item_list\":[[0,3,7],[8,1,3],[3,6,9],[7,8,9],[5,6,7]],\"hit_lines\":[[3,3,3,20000]],\"scatter_rewards\":5000,\"total_wins\":25000,\"win_ratio\":1,\"multiplier_items\":[[3,0,1],[4,1,2]]}";

        [Fact]
        public void KingOfSunsetSunAndLionAreScattersOnTheLinesAndInTheReelSounds()
        {
            using (var session = Enter("KingOfSunset"))
            {
                Spin(session, KingWin);
                var result = (KingOfSunsetSpinResult)ThemeSession.Instance.SpinResult;
                Assert.Equal(102, Assert.Single(result.MultiplierItems).GetItemID());

                // Shown one by one, the scatter prize counts the sun and the lion, round after round, and the
                // result's own lines stay as they came.
                int shown = 0;
                bool was = false;
                Assert.True(session.RunUntil(() =>
                {
                    bool now = Find("allLineWinsText").GetComponent<Text>().text != "";
                    shown += now && !was ? 1 : 0;
                    was = now;
                    return shown == 2;
                }, 30));
                Assert.Equal("2", Find("allLineCountText").GetComponent<Text>().text);
                Assert.Single(result.HitLines);

                // A stopped reel sounds its scatters counted so far, while three can still be reached.
                var helper = new KingOfSunsetRotationUnitHelper();
                Assert.Equal(new[] { "scatter_1", "scatter_2", null }, Enumerable.Range(0, 3).Select(c => helper.GetScatterSound(result, c)));
                var late = new KingOfSunsetSpinResult(LitJson.JsonMapper.ToObject("{\"item_list\":[[3,4,5],[6,7,8],[9,0,4],[5,6,7],[8,1,3]],\"hit_lines\":[]}"));
                Assert.Equal(new[] { "scatter_1", null }, new[] { helper.GetScatterSound(late, 2), helper.GetScatterSound(late, 4) });
            }
        }
    }
}
