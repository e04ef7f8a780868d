using System.Linq;
using System.Text.Json.Nodes;
using EvleRio;
using LitJson;
using TalviVan;
using TalviVan.gloriousliberty;
using TalviVan.moreheart;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// Glorious Liberty and More Heart (5 columns of 3 rows, 25 lines; 0 is the scatter, 2 the bonus
    /// symbol that holds coins or a jackpot): six bonuses start the re-spins, which end with the bonuses'
    /// pay-out. Both themes unlock at higher levels, so the player starts at level 20.
    /// </summary>
    public class GloriousLibertyAndMoreHeartTests
    {
        const string LineWin = "{\"item_list\":[[4,3,5],[5,3,6],[6,3,7],[7,3,8],[8,3,9]],\"hit_lines\":[[1,3,5,40000]],\"total_wins\":40000,\"hitline_win\":40000,\"win_ratio\":4,\"bonus_count\":0,\"bonus_features\":[]}";
        const string NoWin = "{\"item_list\":[[4,5,6],[5,6,7],[6,7,8],[7,8,9],[8,9,10]],\"hit_lines\":[],\"total_wins\":0,\"bonus_count\":0,\"bonus_features\":[]}";

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 20); }

        static bool Idle()
        {
            return RotationController.Instance.Status == SpinState.STATUS_IDLE && BottomBarUIController.Instance.mButton_Spin.interactable
                && UILogicController.Instance != null && ThemeSession.Instance.SpinResult != null && !ThemeSession.Instance.IsInRespin();
        }

        static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The active, interactable button at the end of that path, as the Player's click finds it.</summary>
        static Button ButtonAt(string path)
        {
            return Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.activeInHierarchy && b.interactable && ("/" + PathOf(b.transform)).EndsWith("/" + path));
        }

        /// <summary>Waits for the button at the end of that path (a pop-up's) and clicks it.</summary>
        static void Press(GameSession session, string path, double seconds = 60)
        {
            Assert.True(session.RunUntil(() => ButtonAt(path) != null, seconds), path);
            session.Click(path);
        }

        /// <summary>A spin with this result, waited for until the reels are idle again.</summary>
        static void Spin(GameSession session, string result)
        {
            GameSession.SetTestData(result);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => !Idle()));
            Assert.True(session.RunUntil(Idle, 30));
            GameSession.SetTestData(null);
        }

        /// <summary>A winning line animates, and the win is counted on the label and paid.</summary>
        static void WinALine(GameSession session)
        {
            long coins = session.Server.GetCoins(session.DeviceId);
            long bet = ThemeSession.Instance.TotalBets;
            GameSession.SetTestData(LineWin);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => Object.FindObjectOfType<LineAnimationPlayer>() != null));
            Assert.True(session.RunUntil(() => Label("Label_Win") == "$40,000"));
            GameSession.SetTestData(null);
            Assert.Equal(coins - bet + 40000, session.Server.GetCoins(session.DeviceId));
        }

        /// <summary>
        /// A re-spin round as the server sends it: six bonuses ([row, column, type, coins]; the one at
        /// row 1, column 1 the jackpot) start it with 4 re-spins left, the first re-spin adds a seventh
        /// and the last one pays the six coin bonuses of 50,000 and the jackpot.
        /// </summary>
        static string Respins(string jackpot, long jackpotCoins)
        {
            int[][] cells = { new[] { 0, 0 }, new[] { 2, 0 }, new[] { 1, 1 }, new[] { 2, 2 }, new[] { 0, 3 }, new[] { 1, 4 }, new[] { 0, 1 } };
            long total = 6 * 50000 + jackpotCoins;
            var spins = new JsonArray();
            for (int left = 4; left >= 0; left--)
            {
                var bonuses = cells.Take(left == 4 ? 6 : 7).ToArray();
                var grid = new JsonArray();
                for (int c = 0; c < 5; c++)
                {
                    grid.Add(new JsonArray(Enumerable.Range(0, 3).Select(r => (JsonNode)(bonuses.Any(b => b[0] == r && b[1] == c) ? 2 : 5 + (c + r) % 5)).ToArray()));
                }
                var features = new JsonArray(bonuses.Select(b => (JsonNode)new JsonArray(b[0], b[1],
                    b[0] == 1 && b[1] == 1 ? "JACKPOT" : "TOTAL_BET", b[0] == 1 && b[1] == 1 ? jackpot.ToUpper() : "50000")).ToArray());
                spins.Add(new JsonObject
                {
                    ["item_list"] = grid, ["hit_lines"] = new JsonArray(), ["total_wins"] = left == 0 ? total : 0, ["hitline_win"] = 0,
                    ["respin_left"] = left, ["bonus_count"] = bonuses.Length, ["bonus_features"] = features,
                });
            }
            return new JsonObject
            {
                ["spin_list"] = spins, ["respin_count"] = 4, ["total_wins"] = total,
                ["jackpot_list"] = new JsonArray(new JsonObject { ["jackpot_type"] = jackpot, ["jackpot_coins"] = jackpotCoins }),
            }.ToJsonString();
        }

        /// <summary>
        /// Plays the re-spin round from Respins: the start prompt, the re-spins by themselves, the
        /// jackpot pop-up and the statement of the round's 300,000 in coin bonuses and its jackpot.
        /// </summary>
        static void PlayRespins(GameSession session, string theme, string jackpot, long jackpotCoins, System.Action duringRespins)
        {
            long coins = session.Server.GetCoins(session.DeviceId);
            long bet = ThemeSession.Instance.TotalBets;
            GameSession.SetTestData(Respins(jackpot, jackpotCoins));
            session.Click("Button_Spin");
            Press(session, "frame/start");
            GameSession.SetTestData(null);
            Assert.True(session.RunUntil(() => ThemeSession.Instance.IsInRespin()));
            duringRespins();
            Press(session, "slots__" + theme + "__prefabs__jackpot(Clone)/Collect");
            Press(session, "collect");
            Assert.True(session.RunUntil(Idle, 30));
            Assert.Equal(string.Format("${0:0,0}", 300000 + jackpotCoins), Label("Label_Win"));
            Assert.Equal(coins - bet + 300000 + jackpotCoins, session.Server.GetCoins(session.DeviceId));
        }

        /// <summary>Free spins from the trigger pop-up, each spin showing this result, back to normal play from the statement.</summary>
        static void PlayFreeSpins(GameSession session, string trigger, string freeSpin)
        {
            int spins = session.Server.Received("slots_spin");
            GameSession.SetTestData(trigger);
            session.Click("Button_Spin");
            Press(session, "bg/start");
            GameSession.SetTestData(freeSpin);
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
            Press(session, "bg/collect", 90);
            GameSession.SetTestData(null);
            Assert.Equal(3, session.Server.Received("slots_spin") - spins - 1);
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
        }

        [Fact]
        public void GloriousLibertyPaysALineItsRespinsWithAJackpotTheCollectMeterAndFreeSpins()
        {
            using (var session = Enter("GloriousLiberty"))
            {
                Assert.IsType<GloriousLibertyNormalUILogicController>(UILogicController.Instance);
                Assert.IsType<GloriousLibertyJackPotUIController>(JackPotUIController.GetInstance());
                WinALine(session);

                PlayRespins(session, "gloriousliberty", "mini", 20000, () =>
                {
                    // A seventh bonus on the first re-spin sets the counter back to three, less the re-spin it starts.
                    Assert.True(session.RunUntil(() => GloriousLibertyPlayBarUIController.Instance.pre_BonusCount == 7));
                    Assert.Equal(2, GloriousLibertyPlayBarUIController.Instance._ReSpinLeft);
                });
                Assert.Empty(GloriousLibertyPlayBarUIController.Instance.BonusList);

                // The collect meter is full at the server's 200th collection: its rewards pop up and are paid.
                long coins = session.Server.GetCoins(session.DeviceId);
                long bet = ThemeSession.Instance.TotalBets;
                GameSession.SetTestData("{\"spin_list\":[{\"item_list\":[[2,6,7],[6,8,9],[7,9,10],[8,10,6],[9,6,7]],\"hit_lines\":[],\"total_wins\":0,\"bonus_count\":0,\"bonus_features\":[]}],\"times\":200,\"collect_rewards\":100000,\"total_wins\":100000}");
                session.Click("Button_Spin");
                Press(session, "bg/Collect");
                GameSession.SetTestData(null);
                Assert.True(session.RunUntil(() => Idle() && GameObject.Find("slots__gloriousliberty__prefabs__collectwin(Clone)") == null));
                Assert.Equal(coins - bet + 100000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Label("chips_text") == string.Format("{0:0,0}", coins - bet + 100000)));

                // Three full columns of scatters.
                PlayFreeSpins(session, "{\"item_list\":[[0,0,0],[0,0,0],[0,0,0],[8,10,6],[9,6,7]],\"hit_lines\":[],\"total_wins\":0,\"bonus_count\":0,\"bonus_features\":[],\"free_spin_count\":3}", NoWin);
                Home(session);
            }
        }

        [Fact]
        public void MoreHeartPaysALineItsRespinsOnTheGridWithAJackpotAndFreeSpinsOnTheBigReel()
        {
            using (var session = Enter("MoreHeart"))
            {
                Assert.IsType<MoreHeartNormalUILogicController>(UILogicController.Instance);
                Assert.IsType<MoreHeartJackPotUIController>(JackPotUIController.GetInstance());
                // Mini is twice the bet.
                Assert.True(session.RunUntil(() => JackPotUIController.GetInstance().addMiniCoins.GetLabelCoins() == 2 * ThemeSession.Instance.TotalBets));
                WinALine(session);

                PlayRespins(session, "moreheart", "minor", 30000, () =>
                {
                    // The re-spins play on the grid, each bonus's cell held.
                    Assert.IsType<GridRotationController>(RotationController.Instance);
                    Assert.Contains(1 * 5 + 1, ThemeSession.Instance.FixedUnitID);
                    Assert.True(session.RunUntil(() => MoreHeartPlayBarUIController.Instance.pre_BonusCount == 7));
                    Assert.Equal(2, MoreHeartPlayBarUIController.Instance._ReSpinLeft);
                });
                Assert.IsType<MoreHeartClassicRotationController>(RotationController.Instance);

                // Scatters in three columns; the free spins show one big symbol across the middle columns.
                PlayFreeSpins(session, "{\"item_list\":[[0,5,6],[7,8,9],[8,0,6],[9,10,7],[6,7,0]],\"hit_lines\":[],\"total_wins\":0,\"bonus_count\":0,\"bonus_features\":[],\"free_spin_count\":3}",
                    "{\"item_list\":[[4,6,8],[5,5,5],[5,5,5],[5,5,5],[8,9,10]],\"hit_lines\":[],\"total_wins\":0,\"bonus_count\":0,\"bonus_features\":[]}");
                Home(session);
            }
        }

        static T Result<T>(string json) where T : SpinResult
        {
            return (T)System.Activator.CreateInstance(typeof(T), JsonMapper.ToObject(json));
        }

        static string Features(int count, string json = "") { return "{\"item_list\":[[2,2,2],[2,2,5],[2,5,6],[5,6,7],[6,7,8]],\"hit_lines\":[],\"total_wins\":300000,\"hitline_win\":100000,\"bonus_count\":" + count + ",\"bonus_features\":[" + string.Join(",", Enumerable.Range(0, count).Select(i => "[" + i % 3 + "," + i / 3 + ",\"TOTAL_BET\",\"5000\"]")) + "]" + json + "}"; }

        [Fact]
        public void GloriousLibertyResultsReadBonusesByRowAndColumnAndKeepTheirPayOutOfTheLineWin()
        {
            using (var session = Enter("GloriousLiberty"))
            {
                var six = Result<GloriousLibertySpinResult>(Features(6));
                Assert.Equal(new Position(1, 2), six.Bonus_Feature[5].position);
                Assert.Equal(100000, six.TotalWins);
                Assert.Equal(200000, six.OtherWin);
                var five = Result<GloriousLibertySpinResult>(Features(5));
                Assert.Equal(300000, five.TotalWins);
                Assert.Equal(0, five.OtherWin);

                var list = new GloriousLibertySpinResultList(JsonMapper.ToObject("{\"spin_list\":[" + Features(6) + "," + Features(6) + "],\"times\":12,\"collect_rewards\":5000,\"jackpot_list\":[{\"jackpot_type\":\"major\",\"jackpot_coins\":9000}]}"));
                var spins = list.resultList.Cast<GloriousLibertySpinResult>().ToList();
                Assert.Empty(spins[0].JackpotWinList);
                Assert.Equal(JackpotType.MAJOR, spins[1].JackpotWinList.Single().jackpotType);
                Assert.All(spins, s => Assert.Equal(12, s.Times));
                Assert.All(spins, s => Assert.Equal(5000, s.Collect_Rewards));
            }
        }

        [Fact]
        public void GloriousLibertyScattersCountInFullColumnsAndTheFreeSpinBonusReelNeverSpeedsUp()
        {
            using (var session = Enter("GloriousLiberty"))
            {
                var helper = new GloriousLibertyRotationUnitHelper();
                var two = Result<GloriousLibertySpinResult>("{\"item_list\":[[0,0,0],[0,0,0],[0,5,6],[5,6,7],[6,7,8]],\"hit_lines\":[],\"bonus_features\":[]}");
                Assert.Equal("scatter_2", helper.GetScatterSound(two, 1));
                // A column not full of scatters counts for nothing.
                Assert.Null(helper.GetScatterSound(two, 2));
                var late = Result<GloriousLibertySpinResult>("{\"item_list\":[[5,6,7],[5,6,7],[5,6,7],[0,0,0],[6,7,8]],\"hit_lines\":[],\"bonus_features\":[]}");
                // One full column at column 3 can no longer make three; at column 2 it still can.
                Assert.Null(helper.GetScatterSound(late, 3));
                var middle = Result<GloriousLibertySpinResult>("{\"item_list\":[[5,6,7],[5,6,7],[0,0,0],[5,6,7],[2,2,2]],\"hit_lines\":[],\"bonus_features\":[]}");
                Assert.Equal("scatter_1", helper.GetScatterSound(middle, 2));

                ThemeSession.Instance._IsFreeSpin = true;
                try
                {
                    // In free spins the last column (bonuses) cannot count, so one full column at column 2 is too late.
                    Assert.Null(helper.GetScatterSound(middle, 2));
                    Assert.False(helper.IsSpeedUp(two, 4));
                    Assert.True(helper.IsSpeedUp(two, 3));
                }
                finally
                {
                    ThemeSession.Instance._IsFreeSpin = false;
                }
            }
        }

        [Fact]
        public void MoreHeartResultsSwapJackpotHeartsAndTurnTheFreeSpinMiddleReelIntoOneBigSymbol()
        {
            using (var session = Enter("MoreHeart"))
            {
                var normal = Result<MoreHeartSpinResult>("{\"item_list\":[[2,5,6],[5,2,6],[5,6,7],[6,7,8],[7,8,9]],\"hit_lines\":[],\"total_wins\":0,\"bonus_count\":2,\"bonus_features\":[[0,0,\"TOTAL_BET\",\"5000\"],[1,1,\"JACKPOT\",\"MINI\"]]}");
                Assert.Equal(2, normal.GetItemList(0)[0].symbol.ItemID);
                Assert.Equal(11, normal.GetItemList(1)[1].symbol.ItemID);
                Assert.Equal(200000, Result<MoreHeartSpinResult>(Features(6)).OtherWin);

                ThemeSession.Instance._IsFreeSpin = true;
                try
                {
                    // Column 2 shows the big symbols (id + 12), a run of one merged into a single item;
                    // a bonus anywhere in it is the big reel's bonus at row 0, and alone pays as a feature.
                    var free = Result<MoreHeartSpinResult>("{\"item_list\":[[4,5,6],[5,5,5],[2,2,2],[5,5,5],[6,7,8]],\"hit_lines\":[],\"total_wins\":90000,\"hitline_win\":10000,\"bonus_count\":1,\"bonus_features\":[[2,2,\"JACKPOT\",\"GRAND\"]]}");
                    Assert.Equal(23, free.GetItemList(2).Single().symbol.ItemID);
                    Assert.Equal(new Position(2, 0), free.Bonus_Feature.Single().position);
                    Assert.Equal(80000, free.OtherWin);
                }
                finally
                {
                    ThemeSession.Instance._IsFreeSpin = false;
                }
            }
        }

        [Fact]
        public void MoreHeartReelsNeverSpeedUpInRespinsNorInFreeSpinsButTheLastAndFastStopsSoundTheBonus()
        {
            using (var session = Enter("MoreHeart"))
            {
                var helper = new MoreheartRotationUnitHelper();
                var scatters = Result<MoreHeartSpinResult>("{\"item_list\":[[0,5,6],[0,6,7],[5,6,7],[6,7,8],[7,8,9]],\"hit_lines\":[],\"bonus_features\":[]}");
                Assert.True(helper.IsSpeedUp(scatters, 2));
                ThemeSession.Instance._IsInRespin = true;
                Assert.False(helper.IsSpeedUp(scatters, 2));
                ThemeSession.Instance._IsInRespin = false;
                ThemeSession.Instance._IsFreeSpin = true;
                Assert.False(helper.IsSpeedUp(scatters, 2));
                Assert.True(helper.IsSpeedUp(scatters, 4));
                ThemeSession.Instance._IsFreeSpin = false;

                var heart = Result<MoreHeartSpinResult>("{\"item_list\":[[5,6,7],[6,2,8],[5,6,7],[6,7,8],[7,8,9]],\"hit_lines\":[],\"bonus_features\":[]}");
                Assert.Equal("bonus_land", helper.GetFastStopScatterSound(heart));
                Assert.Null(helper.GetFastStopScatterSound(Result<MoreHeartSpinResult>(NoWin)));
            }
        }
    }
}
