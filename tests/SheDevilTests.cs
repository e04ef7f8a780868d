/*
 * Drives the She Devil and She Devil Fast Cash themes end to end through a GameSession. Each test
 * enters a theme, queues a scripted server reply with GameSession.SetTestData, clicks buttons and
 * runs frames with RunUntil until the scene reaches a state. It then checks reel symbols, the
 * server's coin balance and the chips label. A scripted reply stays in force until it is replaced,
 * so it must be set before the click that sends the spin and cleared to null once its feature has
 * been consumed. PlayFreeSpinsAndRespins holds the free-spin and respin path both themes share,
 * and the last two tests query the theme helpers and the jackpot bar directly.
 */
using LitJson;
using TalviVan;
using TalviVan.shedevil;
using TalviVan.shedevil_fast;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// She Devil and She Devil Fast Cash: 5 columns of 3 rows, 25 lines; 1 is the wild, 0 the scatter;
    /// a cell of fire_position ([row, column]) turns its symbol 5..10 into the fire version 11..16.
    /// Fast Cash adds the cash reel, column 5, whose symbols 18..23 are the fast-cash jackpots.
    /// </summary>
    public class SheDevilTests
    {
        /// <summary>
        /// The middle row is symbol 2 on all five reels, matching the single 50,000 hit line and
        /// total_wins; the first reel's bottom cell is the scatter 0 whose animation the first test
        /// watches at GetItemImage(0, 2).
        /// </summary>
        const string Win = "{\"item_list\":[[3,2,0],[4,2,7],[5,2,8],[6,2,9],[7,2,10]],\"hit_lines\":[[1,2,5,50000]],\"total_wins\":50000,\"win_ratio\":2,\"fire_position\":[]}";
        /// <summary>
        /// No line win; fire cells [1,0] and [1,4] are the middle cells of the first and last
        /// reels, holding 5 and 6, which become 11 and 12, and free_spin_count 3 is the number of
        /// extra spin requests the shared path counts.
        /// </summary>
        const string FreeSpins = "{\"item_list\":[[3,5,6],[4,2,7],[8,3,9],[6,4,9],[7,6,10]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":3,\"fire_position\":[[1,0],[1,4]]}";
        /// <summary>
        /// One reply carrying the whole list: column 2 is all wild 1 on every spin, respin_left
        /// counts 2, 1, 0, and only the last spin wins, its 5,000 being the list's total_wins;
        /// mini_increased 700 is what Fast Cash adds to its mini bar.
        /// </summary>
        const string Respins = "{\"respin_count\":2,\"total_wins\":5000,\"fast_cash_info\":{\"mini_increased\":700},\"spin_list\":["
            + "{\"item_list\":[[3,5,6],[4,2,7],[1,1,1],[6,4,9],[7,6,10]],\"hit_lines\":[],\"total_wins\":0,\"respin_left\":2,\"fire_position\":[]},"
            + "{\"item_list\":[[5,5,6],[4,2,7],[1,1,1],[6,8,9],[2,6,10]],\"hit_lines\":[],\"total_wins\":0,\"respin_left\":1,\"fire_position\":[]},"
            + "{\"item_list\":[[2,5,6],[2,3,7],[1,1,1],[2,4,9],[7,6,10]],\"hit_lines\":[[2,2,4,5000]],\"total_wins\":5000,\"win_ratio\":2,\"respin_left\":0,\"fire_position\":[]}]}";
        /// <summary>
        /// No line win and no fire; the fast_cash object names the mini jackpot worth 60,000, which
        /// the Fast Cash test expects in the win label and in the server balance.
        /// </summary>
        const string FastCash = "{\"item_list\":[[3,5,6],[4,2,7],[8,3,9],[6,4,9],[7,6,10]],\"hit_lines\":[],\"total_wins\":0,\"fire_position\":[],\"fast_cash\":{\"jackpot_type\":\"mini\",\"jackpot_coins\":60000}}";

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 30); }

        /// <summary>A result read as the theme reads a spin reply, with the given fire cells and fast-cash hit.</summary>
        static JsonData Result(string fire, string fastCash = "")
        {
            // The grid is FreeSpins' grid without counts or wins; fastCash is appended as raw JSON
            // after the fire array, so a non-empty value must start with a comma, as the caller's
            // cash hit does.
            return JsonMapper.ToObject("{\"item_list\":[[3,5,6],[4,2,7],[8,3,9],[6,4,9],[7,6,10]],\"hit_lines\":[],\"fire_position\":" + fire + fastCash + "}");
        }

        /// <summary>
        /// The path both themes share: fire on the first and last reels starts free spins that play down to
        /// the statement; then a reel full of wilds holds while the others re-spin under the background fire,
        /// and the list's win is paid.
        /// </summary>
        static void PlayFreeSpinsAndRespins(GameSession session, string theme)
        {
            // Scripted before the click so this very spin triggers the free spins.
            GameSession.SetTestData(FreeSpins);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => Object.FindObjectOfType<FreeSpinHitPlayer>() != null));
            // Each theme has its own hit player subclass, named by the theme with its underscore
            // removed, e.g. SheDevil_Fast gives SheDevilFastFreeSpinHitPlayer.
            Assert.Equal(theme.Replace("_", "") + "FreeSpinHitPlayer", Object.FindObjectOfType<FreeSpinHitPlayer>().GetType().Name);
            // The fire cells hold the fire versions (5 -> 11, 6 -> 12) ...
            Assert.Equal(11, RotationController.Instance.GetItemImage(0, 1).Item.symbol.ItemID);
            Assert.Equal(12, RotationController.Instance.GetItemImage(4, 1).Item.symbol.ItemID);
            if (theme == "SheDevil")
            {
                // ... under a fire overlay (17), which the hit animates.
                Assert.Equal(new[] { 17, 17 }, SheDevilRotationController.Instance.GetItemImageFire().ConvertAll(i => i.Item.symbol.ItemID));
            }
            // Baseline request count, so the free spins are counted by difference once the
            // statement shows.
            int spins = session.Server.Received("slots_spin");
            session.WaitForButton("start");
            // Cleared before start, otherwise every free spin would be answered with the trigger
            // reply again.
            GameSession.SetTestData(null);
            session.Click("start");
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
            session.WaitForButton("collect", 60);
            // Exactly free_spin_count, 3, spin requests were made after the trigger.
            Assert.Equal(3, session.Server.Received("slots_spin") - spins);
            // FindObjectOfType also returns subclasses, so the exact type tells which statement
            // played: the base fade-in for She Devil, SheDevilFastStatementFreeSpin for Fast Cash.
            Assert.Equal(theme == "SheDevil" ? typeof(StatementFreeSpinFadeIn) : typeof(SheDevilFastStatementFreeSpin),
                Object.FindObjectOfType<StatementFreeSpinFadeIn>().GetType());
            // Read before collect; the free-spin wins are already in the server balance, so the
            // chips label must settle on this value.
            long coins = session.Server.GetCoins(session.DeviceId);
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
            Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins)));

            // The respin part costs one bet and pays the list's 5,000.
            long bet = ThemeSession.Instance.TotalBets;
            spins = session.Server.Received("slots_spin");
            GameSession.SetTestData(Respins);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => Find("BG_Fire") != null && Find("respinTextImage") != null, 30));
            // The Image objects of the wild reel, column 2, and of the first reel: the held reel
            // must keep its Image while the first reel's is replaced by spinning.
            Image held = RotationController.Instance.GetItemImage(2, 0).Image;
            Image spun = RotationController.Instance.GetItemImage(0, 0).Image;
            Assert.True(session.RunUntil(() => Object.FindObjectOfType<RespinSettlementPlayer>() != null, 30));
            // ReSpinCount reaching 0 together with idle marks the end of the list.
            Assert.True(session.RunUntil(() => ThemeSession.Instance.ReSpinCount == 0 && Idle(), 30));
            GameSession.SetTestData(null);
            Assert.Null(Find("BG_Fire"));
            Assert.Same(held, RotationController.Instance.GetItemImage(2, 0).Image);
            Assert.NotSame(spun, RotationController.Instance.GetItemImage(0, 0).Image);
            // The first reel ends on the last spin's top symbol, 2 from [2,5,6].
            Assert.Equal(2, RotationController.Instance.GetItemImage(0, 0).Item.symbol.ItemID);
            // All three respins came in the one reply, so only one request was sent.
            Assert.Equal(spins + 1, session.Server.Received("slots_spin"));
            // Expected balance: coins from after the free spins, minus one bet, plus the 5,000
            // list win.
            Assert.Equal(coins - bet + 5000, session.Server.GetCoins(session.DeviceId));
            Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins - bet + 5000)));
        }

        [Fact]
        public void SheDevilShowsAWinWithTheScatterFeatureThenPlaysItsFreeSpinsAndRespins()
        {
            using (var session = Enter("SheDevil"))
            {
                GameSession.SetTestData(Win);
                session.Click("Button_Spin");
                // The scatter in the Win reply starts the theme's special-feature player.
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<SheDevilSpecialFeaturePlayer>() != null));
                // The scatter's frames play once and it keeps the last one.
                Image scatter = RotationController.Instance.GetItemImage(0, 2).Image;
                Assert.True(session.RunUntil(() => scatter.overrideSprite != null && scatter.overrideSprite.name == "slots__shedevil__animation__scatter_02"));
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<SheDevilLineAnimationplayer>() != null));
                // The line win shows as dollars with a thousands separator, then play must be idle
                // before the shared path starts.
                Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == "$50,000" && Idle()));
                PlayFreeSpinsAndRespins(session, "SheDevil");
                Home(session);
            }
        }

        [Fact]
        public void SheDevilFastPaysACashReelHitThenPlaysItsFreeSpinsAndRespinsThatMoveTheJackpotBar()
        {
            using (var session = Enter("SheDevil_Fast"))
            {
                // Six rotation units: the five reels plus the cash reel.
                Assert.Equal(6, RotationController.Instance.GetComponentsInChildren<RotationUnit>().Length);
                var bar = (SheDevilFastJackpotUIController)JackPotUIController.GetInstance();
                long coins = session.Server.GetCoins(session.DeviceId);
                long bet = ThemeSession.Instance.TotalBets;
                GameSession.SetTestData(FastCash);
                session.Click("Button_Spin");
                // The fast-cash win prefab is found by its instance name, which carries the
                // "(Clone)" suffix.
                Assert.True(session.RunUntil(() => Find("slots__shedevil_fast__prefabs__fash_money_win(Clone)") != null, 30));
                // The cash reel stopped on the mini's symbol, 21, in the middle of its three.
                Assert.Equal(21, Object.FindObjectOfType<SheDevilFastCashRotationUnit>().GetFastCashItemImage().Item.symbol.ItemID);
                Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == "$60,000"));
                Assert.True(session.RunUntil(() => Idle() && AnimationChain.GetInstance().animationState == AnimationState.None, 30));
                GameSession.SetTestData(null);
                // One bet taken and the 60,000 mini paid on the server.
                Assert.Equal(coins - bet + 60000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins - bet + 60000)));
                // The won mini's increment is reset to its base below the bet limit, 50,000, shown on top of that base.
                Assert.Equal(100000, bar.fastCashJackpotInfo.GetMiniValue());

                PlayFreeSpinsAndRespins(session, "SheDevil_Fast");
                // The list's fast-cash info (on its last spin) moves the jackpot bar: mini 50,000 + 700.
                Assert.Equal("50,700", Find("JackpotBar").transform.Find("mini").GetComponent<Text>().text);
                Home(session);
            }
        }

        [Fact]
        public void FireOnTheFirstReelSpeedsUpTheLastACashHitTheCashReelAndFireSoundsWhereItLands()
        {
            // Both themes' symbol tables are alike, so both results are read in Fast Cash.
            using (var session = Enter("SheDevil_Fast"))
            {
                // IsSpeedUp(result, column) is true for column 4 only when fire lies on column 0:
                // [2,0] gives true at 4 and false at 3, while fire only on column 4, or no fire,
                // gives false.
                var sheDevil = new SheDevilRotationUnitHelper();
                var firstReel = new SheDevilSpinResult(Result("[[2,0]]"));
                Assert.True(sheDevil.IsSpeedUp(firstReel, 4));
                Assert.False(sheDevil.IsSpeedUp(firstReel, 3));
                Assert.False(sheDevil.IsSpeedUp(new SheDevilSpinResult(Result("[[2,4]]")), 4));
                Assert.False(sheDevil.IsSpeedUp(new SheDevilSpinResult(Result("[]")), 4));

                // In Fast Cash a cash hit makes column 5, the cash reel, true, and fire on column
                // 0 makes column 4 true; neither condition carries over to the other column.
                var fast = new SheDevilFastRotationUnitHelper();
                var hit = new SheDevilFastSpinResult(Result("[]", ",\"fast_cash\":{\"jackpot_type\":\"grand\",\"jackpot_coins\":1}"));
                var fire = new SheDevilFastSpinResult(Result("[[1,0],[2,4]]"));
                Assert.True(fast.IsSpeedUp(hit, 5));
                Assert.False(fast.IsSpeedUp(fire, 5));
                Assert.True(fast.IsSpeedUp(fire, 4));
                Assert.False(fast.IsSpeedUp(hit, 4));
                // GetScatterSound names fire_land for column 0, where fire [1,0] lies, and returns
                // null for column 1, which has none.
                Assert.Equal("fire_land", fast.GetScatterSound(fire, 0));
                Assert.Null(fast.GetScatterSound(fire, 1));
                // GetFastStopScatterSound gives fire_land when the result has any fire cell and
                // null for a result with only a cash hit.
                Assert.Equal("fire_land", fast.GetFastStopScatterSound(new SheDevilFastSpinResult(Result("[[2,4]]"))));
                Assert.Null(fast.GetFastStopScatterSound(hit));
            }
        }

        [Fact]
        public void TheJackpotChangesPlayWhenTheBetReachesTheLimitAndWhenItDropsBelow()
        {
            using (var session = Enter("SheDevil_Fast"))
            {
                const string change = "slots__shedevil_fast__prefabs__fash_jackpotchange(Clone)";
                // GetLimit is the total bet at which the jackpot change prefab plays.
                long limit = ((SheDevilFastJackpotUIController)JackPotUIController.GetInstance()).GetLimit();
                // Below the limit no change plays on any step; it appears on the click that
                // reaches the limit.
                while (ThemeSession.Instance.TotalBets < limit)
                {
                    Assert.Null(Find(change));
                    session.Click("Button_Plus");
                }
                Assert.NotNull(Find(change));
                // The prefab removes itself once it has played.
                Assert.True(session.RunUntil(() => Find(change) == null));
                // Stepping further up, then back to the limit step, plays nothing; only the second
                // step down, below the limit, plays the change again.
                session.Click("Button_Plus");
                Assert.Null(Find(change));
                session.Click("Button_Minus");
                Assert.Null(Find(change));
                session.Click("Button_Minus");
                Assert.NotNull(Find(change));
            }
        }
    }
}
