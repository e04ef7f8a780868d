/*
 * Drives the two lightning-link themes end to end through a GameSession, and also builds their
 * spin results directly from JSON. Each scenario enters a theme, loads one of the canned replies
 * below with GameSession.SetTestData before the click that spins, and clicks through the pop-ups
 * with Close. It then checks which rotation and UI controllers are active, the win label and the
 * server's coin balance. PlayReSpins and SpinAfterReSpins are shared by both themes, and the test
 * data is reset to null once a scenario no longer needs it. A test that sets
 * ThemeSession.Instance._IsFreeSpin puts it back to false at its end.
 */
using System.Linq;
using LitJson;
using TalviVan;
using TalviVan.beyondoasis;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// The lightning-link themes, Beyond Oasis and Lion Dance: 5 columns of 3 rows, 0 the scatter, 1 the wild,
    /// 2 the bonus coin. Six coins hold the reels for re-spins (replies are lists of spins), each coin pays
    /// its value or a jackpot; Beyond Oasis plays its free spins on columns 0, 2 (one big symbol) and 4.
    /// </summary>
    public class LightningLinkThemesTests
    {
        /// <summary>
        /// One spin with three scatters (0) and free_spin_count 8. The free-spin test expects the
        /// pop-up's times label to read 8, and 1 + 8 = 9 slots_spin requests in all.
        /// </summary>
        const string FreeSpins = "{\"spin_list\":[{\"item_list\":[[3,0,4],[5,6,7],[0,3,4],[5,6,7],[4,0,3]],\"hit_lines\":[],\"bonus_features\":[],\"free_spin_count\":8}],\"total_wins\":0}";
        /// <summary>A free spin of Beyond Oasis whose coins hold: four on the side columns, a Mini on the big symbol.</summary>
        const string FreeRespins = "{\"spin_list\":[{\"item_list\":[[2,2,2],[4,5,6],[2,7,3],[5,6,7],[2,3,2]],\"hit_lines\":[],\"respin_left\":1,\"bonus_count\":6,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"5000\"],[0,1,\"TOTAL_BET\",\"2500\"],[0,2,\"TOTAL_BET\",\"2500\"],[4,0,\"TOTAL_BET\",\"5000\"],[4,2,\"TOTAL_BET\",\"5000\"],[2,0,\"JACKPOT\",\"MINI\"]]},{\"item_list\":[[2,2,2],[4,5,6],[2,7,3],[5,6,7],[2,3,2]],\"hit_lines\":[],\"total_wins\":20000,\"bonus_count\":6,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"5000\"],[0,1,\"TOTAL_BET\",\"2500\"],[0,2,\"TOTAL_BET\",\"2500\"],[4,0,\"TOTAL_BET\",\"5000\"],[4,2,\"TOTAL_BET\",\"5000\"],[2,0,\"JACKPOT\",\"MINI\"]]}],\"respin_count\":1,\"jackpot_list\":[{\"jackpot_type\":\"mini\",\"jackpot_coins\":50000}],\"total_wins\":70000}";
        /// <summary>
        /// Three spins: respin_left 2, then a new coin at (2,2) making 7 coins, then the last with
        /// total_wins 32500, which is the seven coin values 5000+2500+7500+5000+10000+2500. Adding
        /// the Minor's 100000 and the Grand's 5000000 gives the 5132500 that PlayReSpins expects on
        /// the win label and as the server credit.
        /// </summary>
        const string Respins = "{\"spin_list\":[{\"item_list\":[[2,3,2],[4,2,5],[2,6,7],[3,2,4],[5,6,2]],\"hit_lines\":[],\"respin_left\":2,\"bonus_count\":6,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"5000\"],[0,2,\"TOTAL_BET\",\"2500\"],[1,1,\"JACKPOT\",\"MINOR\"],[2,0,\"TOTAL_BET\",\"7500\"],[3,1,\"TOTAL_BET\",\"5000\"],[4,2,\"TOTAL_BET\",\"10000\"]]},{\"item_list\":[[2,3,2],[4,2,5],[2,6,2],[3,2,4],[5,6,2]],\"hit_lines\":[],\"respin_left\":1,\"bonus_count\":7,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"5000\"],[0,2,\"TOTAL_BET\",\"2500\"],[1,1,\"JACKPOT\",\"MINOR\"],[2,0,\"TOTAL_BET\",\"7500\"],[3,1,\"TOTAL_BET\",\"5000\"],[4,2,\"TOTAL_BET\",\"10000\"],[2,2,\"TOTAL_BET\",\"2500\"]]},{\"item_list\":[[2,3,2],[4,2,5],[2,6,2],[3,2,4],[5,6,2]],\"hit_lines\":[],\"total_wins\":32500,\"bonus_count\":7,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"5000\"],[0,2,\"TOTAL_BET\",\"2500\"],[1,1,\"JACKPOT\",\"MINOR\"],[2,0,\"TOTAL_BET\",\"7500\"],[3,1,\"TOTAL_BET\",\"5000\"],[4,2,\"TOTAL_BET\",\"10000\"],[2,2,\"TOTAL_BET\",\"2500\"]]}],\"respin_count\":2,\"jackpot_list\":[{\"jackpot_type\":\"minor\",\"jackpot_coins\":100000},{\"jackpot_type\":\"grand\",\"jackpot_coins\":5000000}],\"total_wins\":5132500}";
        /// <summary>
        /// The same as FreeSpins plus wild_count 100. LionDance turns this into a pick instead of
        /// starting the free spins, and carries 8 and 100 as free_count and wild_count.
        /// </summary>
        const string LionFreeSpins = "{\"spin_list\":[{\"item_list\":[[3,0,4],[5,6,7],[0,3,4],[5,6,7],[4,0,3]],\"hit_lines\":[],\"bonus_features\":[],\"free_spin_count\":8,\"wild_count\":100}],\"total_wins\":0}";

        /// <summary>A spin that wins nothing, so the free spins play down as many as were won.</summary>
        const string NoWin = "{\"spin_list\":[{\"item_list\":[[3,4,5],[6,7,8],[9,3,4],[5,6,7],[8,9,3]],\"hit_lines\":[],\"bonus_features\":[]}],\"total_wins\":0}";

        /// <summary>
        /// Reads the Text of the object Find returns for the name, so callers wait for the object
        /// to exist first.
        /// </summary>
        static string Text(string name) { return Find(name).GetComponent<Text>().text; }

        /// <summary>
        /// A fresh session already past the lobby and inside the named theme. Callers dispose it
        /// with using.
        /// </summary>
        static GameSession Enter(string theme)
        {
            var session = new GameSession();
            session.EnterLobby();
            session.EnterTheme(theme);
            return session;
        }

        /// <summary>Clicks a pop-up's button once it is up and waits for the pop-up to close.</summary>
        static void Close(GameSession session, string name)
        {
            session.WaitForButton(name, 60);
            // The reference is taken before the click because GameObject.Find only sees active
            // objects. Without it the test could not notice the pop-up hiding, and in Unity a
            // destroyed object compares equal to null.
            var button = Find(name);
            session.Click(name);
            Assert.True(session.RunUntil(() => button == null || !button.activeInHierarchy));
        }

        /// <summary>
        /// Plays the re-spins of Respins: the reels turn into single cells holding the coins, a new coin
        /// gives three re-spins again, the last one pays the coins one by one (the Minor coin with its
        /// pop-up), the total and then the Grand.
        /// </summary>
        static void PlayReSpins(GameSession session, string totalCollect)
        {
            // Balance and bet are read before the spin so the final check can be coins − bet +
            // 5132500: the spin's cost plus the whole payout, Minor and Grand included.
            long coins = session.Server.GetCoins(session.DeviceId);
            long bet = ThemeSession.Instance.TotalBets;
            GameSession.SetTestData(Respins);
            session.Click("Button_Spin");
            // The grid controller being active shows the re-spins have started, and only then is
            // the test data cleared.
            Assert.True(session.RunUntil(() => RotationController.Instance is GridRotationController, 30));
            GameSession.SetTestData(null);
            // Three pop-ups in order: the Minor coin, the theme's own total button (Collect or
            // collect), then the Grand.
            Close(session, "Collect");
            Close(session, totalCollect);
            Close(session, "Collect");
            // Back on the classic controller and idle, the label must show the full payout with
            // group separators.
            Assert.True(session.RunUntil(() => RotationController.Instance is ClassicRotationController && Idle(), 30));
            Assert.Equal("$5,132,500", Text("Label_Win"));
            Assert.Equal(coins - bet + 5132500, session.Server.GetCoins(session.DeviceId));
        }

        /// <summary>The spin after the re-spins turns every reel again.</summary>
        static void SpinAfterReSpins(GameSession session)
        {
            GameSession.SetTestData(NoWin);
            session.Click("Button_Spin");
            // The reels are collected right after the click, and every one must leave IDLE, so no
            // cell stays held from the re-spins.
            var reels = RotationController.Instance.GetComponentsInChildren<RotationUnit>();
            Assert.True(session.RunUntil(() => reels.All(r => r.GetRotationState() != RotationState.IDLE)));
            // A non-null SpinResult together with Idle marks the NoWin spin as finished before the
            // data is cleared.
            Assert.True(session.RunUntil(() => ThemeSession.Instance.SpinResult != null && Idle()));
            GameSession.SetTestData(null);
        }

        [Fact]
        public void BeyondOasisFreeSpinsPlayOnThreeColumnsWithTheirOwnReSpins()
        {
            using (var session = Enter("BeyondOasis"))
            {
                GameSession.SetTestData(FreeSpins);
                session.Click("Button_Spin");
                // The FreeSpins reply opens a pop-up with a start button. FreeRespins is loaded
                // before clicking it so the first free spin brings the re-spins.
                session.WaitForButton("start");
                Assert.Equal("8", Text("times"));
                GameSession.SetTestData(FreeRespins);
                session.Click("start");
                Assert.True(session.RunUntil(() => RotationController.Instance is GridRotationController, 30));
                // The remaining free spins get NoWin, so they finish without further features.
                GameSession.SetTestData(NoWin);
                // During the free re-spins the grid cells come from only three distinct columns.
                Assert.Equal(3, RotationController.Instance.GetComponentsInChildren<GridRotationUnit>().Select(u => u.current_pos.Column).Distinct().Count());
                // The re-spin payout's two Collect pop-ups come before the free spins' own
                // lower-case collect.
                Close(session, "Collect");
                Close(session, "Collect");
                Assert.True(session.RunUntil(() => RotationController.Instance is ClassicRotationController));
                // Three reels remain while free spins go on. After their collect, the normal UI
                // returns with all five reels.
                Assert.Equal(3, RotationController.Instance.GetComponentsInChildren<RotationUnit>().Length);
                Close(session, "collect");
                Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
                GameSession.SetTestData(null);
                Assert.Equal(5, RotationController.Instance.GetComponentsInChildren<RotationUnit>().Length);
                // 9 spin requests: the spin that won the free spins and its 8 free spins.
                Assert.Equal(9, session.Server.Received("slots_spin"));
            }
        }

        [Fact]
        public void BeyondOasisHoldsItsCoinsForTheReSpinsAndPaysThemWithTheJackpots()
        {
            using (var session = Enter("BeyondOasis"))
            {
                // Beyond Oasis names its total pop-up button Collect, and Home then leaves the
                // theme.
                PlayReSpins(session, "Collect");
                Home(session);
            }
        }

        [Fact]
        public void BeyondOasisFreeSpinResultsKeepColumnsZeroTwoAndFourAndFindTheirCoins()
        {
            using (var session = Enter("BeyondOasis"))
            {
                // One spin with four coins and a 5000 line win inside total_wins 30000.
                var spin = JsonMapper.ToObject("{\"item_list\":[[2,3,4],[5,6,7],[2,8,9],[3,4,5],[2,6,2]],\"hit_lines\":[],\"total_wins\":30000,\"hitline_win\":5000,"
                    + "\"bonus_count\":4,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"7500\"],[4,0,\"TOTAL_BET\",\"2500\"],[4,2,\"TOTAL_BET\",\"5000\"],[2,0,\"JACKPOT\",\"MAJOR\"]]}");
                var normal = new BeyondOasisSpinResult(spin, 0);
                // The same JSON is parsed again with the flag set, because the parsed result
                // depends on the flag at construction.
                ThemeSession.Instance._IsFreeSpin = true;
                var free = new BeyondOasisSpinResult(spin, 0);

                // Normal play keeps the five columns and, with fewer than six coins, the whole win.
                Assert.Equal(30000, normal.TotalWins);
                // Column 1 is kept as dealt in normal play.
                Assert.Equal(new[] { 5, 6, 7 }, normal.GetItemList(1).Select(i => i.symbol.ItemID));
                // Free spins show columns 0 and 4 as they are and column 2's top symbol in its big form.
                Assert.Equal(new[] { 2, 3, 4 }, free.GetItemList(0).Select(i => i.symbol.ItemID));
                // Column 2 becomes a single cell, and the test expects item ID 14 for it.
                Assert.Equal(14, free.GetItemList(1).Single().symbol.ItemID);
                Assert.Equal(new[] { 2, 6, 2 }, free.GetItemList(2).Select(i => i.symbol.ItemID));
                // Features are looked up by the free result's own column: source column 2 is index
                // 1 and source column 4 is index 2. So (2,0)'s jackpot is at (1,0) and (4,2)'s
                // 5000 coin is at (2,2).
                Assert.Equal("JACKPOT", free.GetBounsFeature(new Position(1, 0)).type);
                Assert.Equal("5000", free.GetBounsFeature(new Position(2, 2)).reward);
                // A free spin's coins are paid apart from its line win, on the last re-spin.
                Assert.Equal(5000, free.TotalWins);
                // OtherWin is total_wins minus hitline_win, 30000 − 5000 = 25000, while TotalWins
                // keeps only the 5000 line win.
                Assert.Equal(25000, free.OtherWin);
                ThemeSession.Instance._IsFreeSpin = false;
            }
        }

        [Fact]
        public void CoinLabelsShowTheirValueShortAndAreReadBackAsTheValue()
        {
            using (var session = Enter("BeyondOasis"))
            {
                // Each value is built into a coin and read back, so values from thousands to
                // billions must survive the short label.
                foreach (var value in new[] { "2500", "7500", "1500000", "2000000000" })
                {
                    var coin = new GameObject("coin").transform;
                    BeyondOasis.CreateBuonusCoinsAndJackpot("TOTAL_BET", value, coin, 0);
                    Assert.Equal(long.Parse(value), BeyondOasis.AddBonusCoins(coin));
                }
                var label = new GameObject("coin").transform;
                BeyondOasis.CreateBuonusCoinsAndJackpot("TOTAL_BET", "7500", label, 0);
                // 7500 is shown as 7.5K on the coin.
                Assert.Equal("7.5K", label.GetComponentInChildren<Text>().text);
            }
        }

        [Fact]
        public void LionDanceOffersItsFreeSpinsAsAPickAlsoAfterComingBack()
        {
            using (var session = Enter("LionDance"))
            {
                GameSession.SetTestData(LionFreeSpins);
                session.Click("Button_Spin");
                // Lion Dance offers a pick through a left button instead of starting the free
                // spins.
                session.WaitForButton("left");
                GameSession.SetTestData(null);
                // After leaving and re-entering without test data, the same pick must be offered
                // again.
                Home(session);
                session.EnterTheme("LionDance");

                session.WaitForButton("left");
                GameSession.SetTestData(NoWin);
                session.Click("left");
                // After the pick, the left option gains a wild_num label, and its free_times label
                // reads 8.
                Assert.True(session.RunUntil(() => Find("left").GetComponentsInChildren<Text>().Any(t => t.name == "wild_num")));
                Assert.Equal("8", Find("left").GetComponentsInChildren<Text>().Single(t => t.name == "free_times").text);
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController, 30));
                Close(session, "collect");
                Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
                GameSession.SetTestData(null);
                // One winning spin plus 8 free spins.
                Assert.Equal(9, session.Server.Received("slots_spin"));
                Home(session);
            }
        }

        [Fact]
        public void LionDanceSpinResultsTurnWonFreeSpinsIntoAPick()
        {
            using (var session = Enter("LionDance"))
            {
                var won = new TalviVan.liondance.LionDanceSpinResult(JsonMapper.ToObject(LionFreeSpins)["spin_list"][0], 0);
                // The free_spin_count of 8 is not counted as free spins. ChooseFreeSpin 1 asks for
                // the pick, and the extra data carries both counts.
                Assert.Equal(0, won.FreeSpinCount);
                Assert.Equal(1, won.ChooseFreeSpin);
                Assert.Equal(8, (int)won.GetExtraData()["free_count"]);
                Assert.Equal(100, (int)won.GetExtraData()["wild_count"]);
            }
        }

        [Fact]
        public void LionDanceHoldsItsCoinsForTheReSpinsAndPaysThemWithTheJackpots()
        {
            using (var session = Enter("LionDance"))
            {
                // Lion Dance's total pop-up uses lower-case collect, and the next spin must turn
                // every reel again.
                PlayReSpins(session, "collect");
                SpinAfterReSpins(session);
            }
        }
    }
}
