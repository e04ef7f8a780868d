/*
 * Plays four jackpot slot themes through scripted server results. GameSession.SetTestData gives
 * the JSON that the next spin returns, a click on Button_Spin starts the spin, and RunUntil or
 * WaitForButton pump frames until the expected screen state appears. Spin, PlayPick and
 * PlayFreeSpins bundle these steps and check the server's coin balance against the bet and the
 * pay, clearing the test data afterwards so later spins are drawn normally. The parse tests
 * instead build result objects straight from JSON and check the symbol ids, multipliers and reel
 * speed-ups they yield.
 */
using System.Linq;
using LitJson;
using TalviVan;
using TalviVan.fudaole;
using TalviVan.jackandgiants;
using TalviVan.peachtreasures;
using TalviVan.zhaocaijinbao;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// The jackpot themes, each 5 columns: FuDaoLe, ZhaoCaiJinBao and JackAndGiants of 3 rows, PeachTreasures of 4.
    /// 0 is the scatter and 1 the wild in each; the players are past the themes' unlock levels.
    /// </summary>
    public class JackpotThemesTests
    {
        /// <summary>
        /// Five coin picks in jackpot_feature; the value 1 comes up for the third time on the fifth
        /// pick, so PlayPick clicks coin_1 to coin_5 and expects the 20000 mini.
        /// </summary>
        const string FuJackpot = "{\"item_list\":[[7,8,9],[8,9,10],[9,10,11],[10,11,12],[11,12,7]],\"hit_lines\":[],\"total_wins\":0,"
            + "\"jackpot_list\":[{\"jackpot_type\":\"mini\",\"jackpot_coins\":20000}],\"jackpot_feature\":[1,2,1,3,1]}";
        /// <summary>
        /// total_wins is 30000, yet the test expects the parsed TotalWins to be 0 and the 30000 to
        /// reach the balance through red_envelope_bonus_rewards; each envelope_feature entry is
        /// column, row and value.
        /// </summary>
        const string FuEnvelopes = "{\"item_list\":[[7,8,9],[8,9,10],[9,10,11],[10,11,12],[11,12,7]],\"hit_lines\":[],\"total_wins\":30000,\"win_ratio\":0,"
            + "\"red_envelope_count\":2,\"envelope_feature\":[[1,0,18],[4,2,18]],\"red_envelope_bonus_rewards\":30000}";
        /// <summary>
        /// Symbol 2 sits on the diagonal (0,0), (1,1) and (2,2), and each mystery_reveal entry
        /// gives column, row and the symbol shown there, so all three turn into 3.
        /// </summary>
        const string FuMystery = "{\"item_list\":[[2,8,9],[8,2,10],[9,10,2],[10,11,12],[11,6,7]],\"hit_lines\":[[4,3,3,2000]],\"total_wins\":2000,"
            + "\"mystery_reveal\":[[0,0,3],[1,1,3],[2,2,3]],\"mystery_reveal_count\":3}";
        /// <summary>
        /// Three scatters (0) on reels two, three and four, with three free spins.
        /// </summary>
        const string FuFree = "{\"item_list\":[[7,8,9],[0,9,10],[9,0,11],[10,11,0],[11,12,7]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":3}";

        /// <summary>
        /// A bare JSON member, without braces, that is spliced into every ZhaoCaiJinBao result; the
        /// major of 5000000 is what the jackpot bar must show as "5,000,000".
        /// </summary>
        const string ZcJackpotInfo = "\"jackpot_info\":{\"mini\":50000,\"minor\":500000,\"major\":5000000,\"grand\":50000000}";
        /// <summary>
        /// Five envelope picks; gem 3 turns up for the third time on the fifth pick, and the major
        /// pays 100000.
        /// </summary>
        const string ZcJackpot = "{\"item_list\":[[6,7,8],[7,8,9],[8,9,10],[9,10,6],[10,6,7]],\"hit_lines\":[],\"total_wins\":0,\"item_multiplier\":[],"
            + "\"gems\":[3,1,3,2,3],\"jackpot_list\":[{\"jackpot_type\":\"major\",\"jackpot_coins\":100000}]," + ZcJackpotInfo + "}";
        /// <summary>
        /// item_multiplier entries are pairs of a key and a multiplier, read into multiplierlist;
        /// [0,2] puts a "mul_2" on the symbol at reel 0, row 0.
        /// </summary>
        const string ZcMultiplier = "{\"item_list\":[[2,6,7],[2,7,8],[2,8,9],[9,10,6],[10,6,7]],\"hit_lines\":[[2,2,3,4000,2]],\"total_wins\":4000,"
            + "\"item_multiplier\":[[0,2]]," + ZcJackpotInfo + "}";
        /// <summary>
        /// Symbols 2, 3 and 4 on the top row of reels one to three and 5 at (2,2); in free spins
        /// they must come out as 11, 12, 13 and 14, each 9 higher.
        /// </summary>
        const string ZcFreeSpin = "{\"item_list\":[[2,6,7],[3,7,8],[4,8,5],[9,10,6],[10,6,7]],\"hit_lines\":[],\"total_wins\":0,\"item_multiplier\":[]," + ZcJackpotInfo + "}";
        /// <summary>
        /// Scatters at (0,0), (2,1) and (4,2) start three free spins.
        /// </summary>
        const string ZcFree = "{\"item_list\":[[0,7,8],[7,8,9],[8,0,10],[9,10,6],[10,6,0]],\"hit_lines\":[],\"total_wins\":0,\"item_multiplier\":[],"
            + "\"free_spin_count\":3," + ZcJackpotInfo + "}";

        /// <summary>
        /// Four rows per reel; the minor jackpot of 50000 is what the test later sees added to the
        /// balance.
        /// </summary>
        const string PeachJackpot = "{\"item_list\":[[4,5,6,7],[5,6,7,8],[6,7,8,4],[7,8,4,5],[8,4,5,6]],\"hit_lines\":[],\"total_wins\":0,\"fire\":[1,2,3],"
            + "\"jackpot_list\":[{\"jackpot_type\":\"minor\",\"jackpot_coins\":50000,\"hit_line\":[1,4,1]}]}";
        const string PeachFree = "{\"item_list\":[[4,5,6,7],[0,5,7,8],[6,0,8,4],[7,8,0,5],[8,4,5,6]],\"hit_lines\":[],\"total_wins\":0,\"fire\":[],\"free_spin_count\":3}";

        /// <summary>
        /// A spin_list of three results for one bet: the wild (1) stands at (2,1), then (1,1), then
        /// (0,1), one reel further left each time, while respin_left counts 2, 1, 0; only the last
        /// result pays 300.
        /// </summary>
        const string JackWalkingWild = "{\"respin_count\":2,\"total_wins\":300,\"spin_list\":["
            + "{\"item_list\":[[6,7,8],[7,8,9],[8,1,10],[9,10,6],[10,6,7]],\"hit_lines\":[],\"total_wins\":0,\"respin_left\":2},"
            + "{\"item_list\":[[6,7,8],[7,1,9],[8,9,10],[9,10,6],[10,6,7]],\"hit_lines\":[],\"total_wins\":0,\"respin_left\":1},"
            + "{\"item_list\":[[6,1,8],[7,8,9],[8,8,10],[9,9,6],[10,10,7]],\"hit_lines\":[[1,8,3,300]],\"total_wins\":300,\"respin_left\":0}]}";
        const string JackFree = "{\"item_list\":[[6,7,8],[0,8,9],[8,0,10],[9,10,0],[10,6,7]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":3}";
        /// <summary>
        /// Used as the result of every free spin, with key 3 on each.
        /// </summary>
        const string JackHarpAndKeys = "{\"item_list\":[[6,7,8],[7,14,9],[8,9,15],[9,10,6],[10,6,7]],\"hit_lines\":[],\"total_wins\":0,\"key\":3}";

        /// <summary>A base-game spin is over: its animations have run and its pay is counted onto the coins.</summary>
        static bool Settled(GameSession session)
        {
            // Settled also needs the chips label to equal the server balance, so it holds only
            // once the UI has counted the pay up to what the server holds.
            return ThemeSession.Instance.SpinResult != null && Idle() && AnimationChain.GetInstance().animationState == TalviVan.AnimationState.None
                && GameObject.Find("chips_text").GetComponent<Text>().text == string.Format("{0:0,0}", session.Server.GetCoins(session.DeviceId));
        }

        /// <summary>
        /// EnterAtLevel comes from ThemeSteps.
        /// </summary>
        static GameSession Enter(string theme) { return EnterAtLevel(theme, 20); }

        /// <summary>
        /// Calls to Spin in this class reach this member, not the ThemeSteps Spin imported by using
        /// static, because C# finds members of the class first; it allows the spin a limit of 60 to
        /// settle.
        /// </summary>
        static void Spin(GameSession session, string testData)
        {
            GameSession.SetTestData(testData);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => Settled(session), 60));
            // Cleared so that later spins are drawn and not replayed from this data.
            GameSession.SetTestData(null);
        }

        /// <summary>
        /// Spins into a jackpot's pick game, clicks its buttons name_1.. in turn, each once the last pick has
        /// landed, and sees the jackpot paid.
        /// </summary>
        static void PlayPick(GameSession session, string testData, string name, int picks, long jackpot)
        {
            // Read before the spin: for the 20000 mini, balance now minus TotalBets plus 20000.
            long coins = session.Server.GetCoins(session.DeviceId) - ThemeSession.Instance.TotalBets + jackpot;
            GameSession.SetTestData(testData);
            session.Click("Button_Spin");
            for (int i = 1; i <= picks; i++)
            {
                // Each pick's button is waited for before it is clicked, because it becomes
                // clickable only after the previous pick has landed.
                session.WaitForButton(name + "_" + i, 30);
                session.Click(name + "_" + i);
            }
            GameSession.SetTestData(null);
            // Besides Settled, the pick game's controller must be gone before the balance is
            // compared.
            Assert.True(session.RunUntil(() => Settled(session) && Object.FindObjectOfType<JackPotPlayingController>() == null, 30));
            Assert.Equal(coins, session.Server.GetCoins(session.DeviceId));
        }

        /// <summary>
        /// From a trigger result: starts the free spins (with freeSpins as their results, or drawn), waits to see
        /// what they show, plays them down and collects.
        /// </summary>
        static void PlayFreeSpins(GameSession session, string trigger, string freeSpins = null, System.Func<bool> seen = null, System.Action beforeCollect = null)
        {
            // The trigger result must be in place before Button_Spin is clicked, and the free spin
            // results before start is clicked; a null freeSpins clears the data, so the free spins
            // are drawn.
            GameSession.SetTestData(trigger);
            session.Click("Button_Spin");
            session.WaitForButton("start", 30);
            GameSession.SetTestData(freeSpins);
            session.Click("start");
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
            // A null seen skips this wait.
            Assert.True(seen == null || session.RunUntil(seen, 60));
            session.WaitForButton("collect", 120);
            GameSession.SetTestData(null);
            // Runs after the last free spin, while the collect button and the free spin view are
            // still up.
            beforeCollect?.Invoke();
            session.Click("collect");
            // Play is back in the base game once the normal UI controller has returned and the
            // reels are idle.
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
        }

        static T Parse<T>(string json) where T : SpinResult
        {
            // Builds T through its constructor that takes JsonData, found by reflection at run
            // time; a T without one makes Activator throw MissingMethodException.
            return (T)System.Activator.CreateInstance(typeof(T), JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Column first, then row: the item list of a reel indexed by row.
        /// </summary>
        static int Id(SpinResult result, int column, int row) { return result.GetItemList(column)[row].symbol.ItemID; }

        [Fact]
        public void FuDaoLeCoinPickEnvelopesMysteryGodsAndFreeSpins()
        {
            using (var session = Enter("FuDaoLe"))
            {
                // The third mini among the picked coins ends the game.
                PlayPick(session, FuJackpot, "coin", 5, 20000);

                // Two envelopes pay their bonus through the envelope pop-up, not as a line win.
                long coins = session.Server.GetCoins(session.DeviceId) - ThemeSession.Instance.TotalBets;
                // The bet is taken on this spin, so coins was read just before it without the bet.
                Spin(session, FuEnvelopes);
                Assert.Equal(0, ThemeSession.Instance.SpinResult.TotalWins);
                Assert.Equal(coins + 30000, session.Server.GetCoins(session.DeviceId));

                Spin(session, FuMystery);
                // (1,1) was 2 in item_list and is revealed as 3 by mystery_reveal.
                Assert.Equal(3, RotationController.Instance.GetItemImage(1, 1).Item.symbol.ItemID);
                Assert.Null(Object.FindObjectOfType<FuDaoLeSpecialFeaturePlayer>());

                // No free spin results are given, so the free spins are drawn.
                PlayFreeSpins(session, FuFree);
            }
        }

        [Fact]
        public void FuDaoLeResultsRevealMysteriesByColumnAndRowAndTurnTheLastReelsIngotsWild()
        {
            using (var session = Enter("FuDaoLe"))
            {
                var result = Parse<FuDaoLeSpinResult>("{\"item_list\":[[2,8,9],[8,9,10],[9,10,2],[10,11,12],[11,6,7]],\"hit_lines\":[],"
                    + "\"mystery_reveal\":[[0,0,4],[2,2,5]],\"envelope_feature\":[[4,2,18]],\"jackpot_feature\":[1,1,1]}");
                // mystery_reveal [0,0,4] puts 4 at column 0, row 0, over the 2 in item_list.
                Assert.Equal(4, Id(result, 0, 0));
                Assert.Equal(5, Id(result, 2, 2));
                // item_list has 6 at (4,1), but the parsed result must give 17 there, the last
                // reel's ingot turned wild as the test's name says.
                Assert.Equal(17, Id(result, 4, 1));
                Assert.Equal(18, result.envelope_features[new Position(4, 2)]);
                Assert.Equal(new[] { 1, 1, 1 }, result.jackpot_features);

                // Scatters on reels 2 and 3 speed up reel 4 but never the last reel.
                var scatters = Parse<FuDaoLeSpinResult>("{\"item_list\":[[7,8,9],[0,9,10],[9,0,11],[10,11,12],[11,12,7]],\"hit_lines\":[]}");
                // The column index is zero-based: 3 is reel four, which scatters on columns 1 and
                // 2 speed up, while index 4, the last reel, must not.
                Assert.True(new FuDaoLeRotationUnitHelper().IsSpeedUp(scatters, 3));
                Assert.False(new FuDaoLeRotationUnitHelper().IsSpeedUp(scatters, 4));
            }
        }

        [Fact]
        public void ZhaoCaiJinBaoEnvelopePickMultiplierCoinsAndFreeSpins()
        {
            using (var session = Enter("ZhaoCaiJinBao"))
            {
                // Each envelope shows the next gem; the last gem ends the pick.
                PlayPick(session, ZcJackpot, "hongbao", 5, 100000);

                // A multiplier coin on the first reel flies to the God of Wealth, who rises a level.
                var caishen = GameObject.Find("BackGround").GetComponent<Zhaocaijinbao>();
                // Read before the multiplier spin, so the next check sees the level rise from
                // normal_1 to normal_2.
                Assert.Equal("normal_1", caishen.anNormal);
                Spin(session, ZcMultiplier);
                // The "mul_2" child comes from the item_multiplier pair [0,2] of ZcMultiplier.
                Assert.NotNull(TranformHelper.FindTransformWithName(RotationController.Instance.GetItemImage(0, 0).Image.transform, "mul_2"));
                Assert.Equal("normal_2", caishen.anNormal);
                Assert.Equal("5,000,000", TranformHelper.FindTransformWithName(GameObject.Find("JackpotBar").transform, "major").GetComponent<Text>().text);

                // Free spins show the free versions 11..14 of the symbols 2..5.
                PlayFreeSpins(session, ZcFree, ZcFreeSpin, null, () =>
                    Assert.Equal(new[] { 11, 12, 13, 14 }, new[] { Id(ThemeSession.Instance.SpinResult, 0, 0), Id(ThemeSession.Instance.SpinResult, 1, 0),
                        Id(ThemeSession.Instance.SpinResult, 2, 0), Id(ThemeSession.Instance.SpinResult, 2, 2) }));
            }
        }

        [Fact]
        public void ZhaoCaiJinBaoResultsCarryMultipliersAndGemsAndReelsTwoAndFourNeverSpeedUp()
        {
            using (var session = Enter("ZhaoCaiJinBao"))
            {
                // Scatters in columns 0 and 2; item_multiplier [1,3] and [2,5] must come out as
                // multiplierlist[1] = 3 and multiplierlist[2] = 5.
                var result = Parse<ZhaocaijinbaoSpinResult>("{\"item_list\":[[0,7,8],[7,8,9],[8,0,10],[9,10,6],[10,6,7]],\"hit_lines\":[],"
                    + "\"item_multiplier\":[[1,3],[2,5]],\"gems\":[4,4,4]}");
                Assert.Equal(3, result.multiplierlist[1]);
                Assert.Equal(5, result.multiplierlist[2]);
                Assert.Equal(new[] { 4, 4, 4 }, result.gemslist);
                // Index 3 is reel four, which must not speed up even after the two scatters, while
                // index 4 must.
                Assert.False(new ZhaocaijinbaoRotationUnitHelper().IsSpeedUp(result, 3));
                Assert.True(new ZhaocaijinbaoRotationUnitHelper().IsSpeedUp(result, 4));
            }
        }

        [Fact]
        public void PeachTreasuresFireJackpotIsCollectedAndPaidAndFreeSpinsPlayDown()
        {
            using (var session = Enter("PeachTreasures"))
            {
                // Balance and bet are read before the jackpot spin, so the pay can be checked
                // against them.
                long coins = session.Server.GetCoins(session.DeviceId);
                long bet = ThemeSession.Instance.TotalBets;
                GameSession.SetTestData(PeachJackpot);
                session.Click("Button_Spin");
                // The test data is cleared only once the collect button is up, so the jackpot spin
                // has used it.
                session.WaitForButton("jackpotcollect", 30);
                GameSession.SetTestData(null);
                // The fire balls of the last reel are lifted off their symbols and hidden under the jackpot view.
                Assert.All(PeachTreasures.fires, fire => Assert.False(fire.gameObject.activeSelf));
                session.Click("jackpotcollect");
                Assert.True(session.RunUntil(() => Settled(session) && GameObject.Find("jackpotcollect") == null, 30));
                // After the minor jackpot, JackpotIndex must be 1.
                Assert.Equal(1, PeachTreasures.JackpotIndex);
                // One bet taken and the 50000 minor added.
                Assert.Equal(coins - bet + 50000, session.Server.GetCoins(session.DeviceId));

                PlayFreeSpins(session, PeachFree);
            }
        }

        [Fact]
        public void JackAndGiantsWildWalksLeftWithReSpinsAndBeansFillTheKeyMeter()
        {
            using (var session = Enter("JackAndGiants"))
            {
                // Read before the walking-wild spin, whose three results cost this one bet.
                long bet = ThemeSession.Instance.TotalBets;
                long coins = session.Server.GetCoins(session.DeviceId);
                GameSession.SetTestData(JackWalkingWild);
                session.Click("Button_Spin");
                // The wild of the first spin is carried one reel left for the first re-spin.
                Assert.True(session.RunUntil(() => GameObject.Find("wild_2_1") != null, 30));
                // Cleared only once the wild has moved one reel left to wild_2_1, after the whole
                // spin_list has been handed out.
                GameSession.SetTestData(null);
                // Waits up to 60 for the re-spins to end and the spin to settle.
                Assert.True(session.RunUntil(() => !ThemeSession.Instance.IsInRespin() && Settled(session), 60));
                // The wild that started on column 2 has walked to column 0 by the last re-spin.
                Assert.Equal(1, RotationController.Instance.GetItemImage(0, 1).Item.symbol.ItemID);
                // All three results pay 300 in all, against one bet.
                Assert.Equal(coins - bet + 300, session.Server.GetCoins(session.DeviceId));
                // The last re-spin's win shows, by the win_ratio the server gives each spin of the list.
                Assert.Equal("$300", Find("Label_Win").GetComponent<Text>().text);

                // Three free spins of three beans each light the meter up to the harp; harps and beans play their feature.
                PlayFreeSpins(session, JackFree, JackHarpAndKeys, () => Object.FindObjectOfType<JackAndGiantsSpecialFeaturePlayer>() != null, () =>
                {
                    // Three free spins of key 3 each add up to 9, so the meter's ninth point must
                    // be shown.
                    Assert.NotNull(GameObject.Find("point_9"));
                    Assert.NotNull(GameObject.Find("harp"));
                });
                // Once collected, the key collection must no longer be found.
                Assert.Null(GameObject.Find("Collection_Key"));
            }
        }

        [Fact]
        public void JackAndGiantsColumnOfSmallHarpsBecomesOneFullHarp()
        {
            using (var session = Enter("JackAndGiants"))
            {
                // Column 1 is three small harps (14), and column 2 has a single 14.
                var result = Parse<JackAndGiantsSpinResult>("{\"item_list\":[[6,7,8],[14,14,14],[8,14,10],[9,10,6],[10,6,7]],\"hit_lines\":[],\"key\":2}");
                // The three 14s of column 1 must come out as one item, 16.
                Assert.Equal(16, Id(result, 1, 0));
                Assert.Single(result.GetItemList(1));
                // A lone 14 must stay 14 at its row.
                Assert.Equal(14, Id(result, 2, 1));
                Assert.Equal(2, result.Key);
            }
        }
    }
}
