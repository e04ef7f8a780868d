/*
 * Drives five themes through a GameSession: each step sets the result the server gives as JSON
 * test data, clicks a button and runs the engine until a UI condition holds, asserting that it
 * does. WinPaysItsLines checks one paid win, SpinToTrigger waits for a theme's trigger panel,
 * StartFreeSpins returns the request count that FinishFreeSpins subtracts to count the free spins
 * played, and FinishFreeSpins collects and waits for normal play. Test data must be set before the
 * click that spends it. Speed-up rules are checked apart from play, on rotation helpers given
 * hand-built results.
 */
using System.Linq;
using LitJson;
using TalviVan;
using TalviVan.jaguarinjungle;
using TalviVan.lightningofzeus;
using TalviVan.pearlofpolynesian;
using TalviVan.pelicanstreasure;
using TalviVan.rioparty;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>
    /// Themes whose free spins follow a trigger: JaguarInJungle, RioParty (the spins are chosen), LightningOfZeus,
    /// PelicansTreasure and PearlOfPolynesian. Each has 5 columns of 3 rows, 0 the scatter, 1 the wild, 2 a high
    /// symbol; JaguarInJungle and PearlOfPolynesian pay all 243 ways (the middle row is way 122), the others 25 lines.
    /// They unlock by level, so the player starts at level 30.
    /// </summary>
    public class FeatureFreeSpinThemesTests
    {
        const string Grid = "\"item_list\":[[3,2,6],[4,2,7],[5,2,8],[6,2,9],[7,2,10]]";
        const string LineWin = "{" + Grid + ",\"hit_lines\":[[1,2,5,200]],\"total_wins\":20000,\"win_ratio\":2}";
        const string WayWin = "{" + Grid + ",\"hit_lines\":[[122,2,5,200]],\"total_wins\":20000,\"win_ratio\":2}";
        /// <summary>
        /// Left without braces so Trigger can add free_spin_count and RioParty can add
        /// choose_free_spin; it puts three scatters on reels 1 to 3.
        /// </summary>
        const string Scatters = "\"item_list\":[[3,4,6],[0,5,7],[5,0,8],[6,7,0],[7,8,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0";

        /// <summary>
        /// Trigger(10) gives the Scatters fields followed by ,"free_spin_count":10 inside one
        /// object.
        /// </summary>
        static string Trigger(int count) { return "{" + Scatters + ",\"free_spin_count\":" + count + "}"; }
        /// <summary>
        /// itemList is a raw JSON array of five columns, put in as it stands.
        /// </summary>
        static string NoWin(string itemList) { return "{\"item_list\":" + itemList + ",\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0}"; }

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 30); }

        /// <summary>A spin with this winning result shows its lines, counts the win up and is paid.</summary>
        static void WinPaysItsLines(GameSession session, string win)
        {
            // Worked out before the spin, so TotalBets is this spin's bet: with 1,000,000 coins
            // and a bet of 2,500 the balance expected after the win is 1,017,500.
            long coins = session.Server.GetCoins(session.DeviceId) - ThemeSession.Instance.TotalBets + 20000;
            GameSession.SetTestData(win);
            session.Click("Button_Spin");
            Assert.True(session.RunUntil(() => Object.FindObjectOfType<LineAnimationPlayer>() != null));
            // The win label shows the 20000 win with a dollar sign and grouping.
            Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == "$20,000"));
            Assert.Equal(coins, session.Server.GetCoins(session.DeviceId));
            // The chips text must reach the paid balance in the 0,0 format (1017500 reads
            // "1,017,500"), and play must be idle before the next step.
            Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins) && Idle()));
        }

        /// <summary>Spins with this result and waits for the trigger panel of type T.</summary>
        static T SpinToTrigger<T>(GameSession session, string result) where T : TriggerFreeSpin
        {
            GameSession.SetTestData(result);
            session.Click("Button_Spin");
            // Waits for a live panel of the theme's own type, then returns it.
            Assert.True(session.RunUntil(() => Object.FindObjectOfType<T>() != null));
            return Object.FindObjectOfType<T>();
        }

        /// <summary>Plays the free round down, collects on the statement and waits for normal play; answers the
        /// free spins played since spins.</summary>
        static int FinishFreeSpins(GameSession session, int spins)
        {
            // The long limit allows a round of ten spins or more to play out before the
            // statement's collect button shows.
            session.WaitForButton("collect", 120);
            // Only requests after the baseline from StartFreeSpins are counted, so the trigger
            // spin is left out.
            int played = session.Server.Received("slots_spin") - spins;
            // Read before collecting; the chips text must end at this value, so collecting pays
            // nothing beyond what the server has already credited.
            long coins = session.Server.GetCoins(session.DeviceId);
            GameSession.SetTestData(null);
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
            Assert.True(session.RunUntil(() => Chips() == string.Format("{0:0,0}", coins)));
            return played;
        }

        [Fact]
        public void JaguarInJunglePaysItsWaysAndItsTriggerShowsTheSpinsWon()
        {
            using (var session = Enter("JaguarInJungle"))
            {
                WinPaysItsLines(session, WayWin);
                var trigger = SpinToTrigger<JaguarInJungleTriggerFreeSpin>(session, Trigger(10));
                session.WaitForButton("start");
                // The count won is shown by the sprite on the panel's "times" child, named after
                // it: freespin_10 for Trigger(10).
                Assert.Equal("slots__jaguarinjungle__base__freespin_10", TranformHelper.FindTransformWithName(trigger.transform, "times").GetComponent<Image>().overrideSprite.name);
                // Every free spin draws this grid with no win, so no spins are added and exactly
                // ten play.
                int spins = StartFreeSpins(session, NoWin("[[3,4,6],[4,5,7],[5,6,8],[6,7,9],[7,8,10]]"));
                Assert.Equal(10, FinishFreeSpins(session, spins));
            }
        }

        [Fact]
        public void RioPartyFreeSpinsAreChosenOnItsPanel()
        {
            using (var session = Enter("RioParty"))
            {
                WinPaysItsLines(session, LineWin);
                // This trigger carries choose_free_spin rather than a count, so a choice panel
                // opens.
                SpinToTrigger<RioPartyChooseFreeSpin>(session, "{" + Scatters + ",\"choose_free_spin\":1}");
                // Picking choose_5 sends one feature-game request and starts a round of five
                // spins.
                int spins = StartFreeSpins(session, NoWin("[[3,4,6],[4,5,7],[5,6,8],[6,7,9],[7,8,10]]"), "choose_5");
                Assert.Equal(1, session.Server.Received("slots_feature_game"));
                Assert.Equal(5, FinishFreeSpins(session, spins));
            }
        }

        [Fact]
        public void LightningOfZeusHoldsWildsAndZeusThroughItsReSpinsAndStrikesAsLightningInFreeSpins()
        {
            using (var session = Enter("LightningOfZeus"))
            {
                // A first reel full of Zeus (2) wins two re-spins; its wild and Zeus stay on the reels for them.
                const string zeus = "\"item_list\":[[2,2,2],[1,5,6],[7,2,8],[3,4,9],[6,7,10]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0";
                // One response holds all three results, respin_left counting down 2, 1, 0.
                GameSession.SetTestData("{\"spin_list\":[{" + zeus + ",\"respin_left\":2},{" + zeus + ",\"respin_left\":1},{" + zeus
                    + ",\"respin_left\":0}],\"respin_count\":2,\"total_wins\":0}");
                session.Click("Button_Spin");
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<LightningOfZeusSpecialFeaturePlayer>() != null));
                // Five images stay fixed: three Zeus on reel 0, the wild at (1, 0) and the Zeus at
                // (2, 1).
                Assert.True(session.RunUntil(() => ThemeSession.Instance.IsInRespin()
                    && RotationController.Instance.GetTopViewPort().GetCurFixedItemImageList().Count == 5));
                Assert.True(session.RunUntil(() => ThemeSession.Instance.ReSpinCount == 0 && Idle(), 30));
                // The whole re-spin sequence came from a single spin request.
                Assert.Equal(1, session.Server.Received("slots_spin"));

                SpinToTrigger<LightningOfZeusTriggerFreeSpin>(session, Trigger(3));
                int spins = StartFreeSpins(session, NoWin("[[3,2,6],[4,5,7],[5,6,8],[6,7,9],[7,8,10]]"));
                // Waits until the first free spin has been requested and its reels have stopped.
                Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") > spins && RotationController.Instance.Status == SpinState.STATUS_IDLE));
                // The Zeus drawn at (0, 1) is shown as item 13 during free spins.
                Assert.Equal(13, RotationController.Instance.GetItemImage(0, 1).Item.symbol.ItemID);
                Assert.Equal(3, FinishFreeSpins(session, spins));
            }
        }

        [Fact]
        public void TheReelsSpeedUpByEachThemesOwnRule()
        {
            using (var session = Enter("LightningOfZeus"))
            {
                // Results parsed from JSON with no server: stacked has reel 0 full of 5, scatters
                // has scatters on reels 0 to 2.
                SpinResult stacked = new SpinResult(JsonMapper.ToObject(NoWin("[[5,5,5],[3,4,6],[3,4,6],[3,4,6],[3,4,6]]")));
                SpinResult scatters = new SpinResult(JsonMapper.ToObject(NoWin("[[0,4,6],[0,5,7],[0,4,6],[3,4,6],[3,4,6]]")));
                // JaguarInJungle: in free spins a reel full of one symbol speeds up the reels after it.
                var jaguar = new JaguarInJungleRotationUnitHelper();
                Assert.False(jaguar.IsSpeedUp(stacked, 1));
                // Sets the free-spin flag directly and clears it again, so later code sees normal
                // play.
                ThemeSession.Instance._IsFreeSpin = true;
                Assert.True(jaguar.IsSpeedUp(stacked, 1));
                ThemeSession.Instance._IsFreeSpin = false;
                // LightningOfZeus and PelicansTreasure: scatters from the first reel on speed up the third reel,
                // never the fourth or fifth.
                foreach (IRotationUnitHelper helper in new IRotationUnitHelper[] { new LightningOfZeusRotationUnitHelper(), new PelicansTreasureRotationUnitHelper() })
                {
                    // With scatters on reels 0 and 1, reel index 2 speeds up; index 3 does not,
                    // although three scatters lie before it.
                    Assert.True(helper.IsSpeedUp(scatters, 2));
                    Assert.False(helper.IsSpeedUp(scatters, 3));
                }
                // The adjacent-scatter helper does speed up index 3 for the same result.
                Assert.True(new AdjacentScatterRotationUnitHelper().IsSpeedUp(scatters, 3));
            }
        }

        [Fact]
        public void PelicansTreasureWildReelsStayForTheFreeSpinsThatFollow()
        {
            using (var session = Enter("PelicansTreasure"))
            {
                WinPaysItsLines(session, LineWin);
                SpinToTrigger<PelicansTreasureTriggerFreeSpin>(session, Trigger(3));
                int spins = StartFreeSpins(session, NoWin("[[1,1,1],[4,5,7],[5,6,8],[6,7,9],[7,8,10]]"));
                // The second free spin must be requested, so the wild reel from the first has
                // stayed through a later spin.
                Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") == spins + 2));
                Assert.Contains(0, ThemeSession.Instance.FixedRotationGroups);
                Assert.NotNull(Find("wild_image"));
                Assert.Equal(3, FinishFreeSpins(session, spins));
                // The wild overlay is gone once the round has been collected.
                Assert.Null(Find("wild_image"));
                // Back in normal play every reel spins again.
                WinPaysItsLines(session, LineWin);
                // Reel 0 shows the Grid's symbol 2 at row 1 again rather than a held wild.
                Assert.Equal(2, RotationController.Instance.GetItemImage(0, 1).Item.symbol.ItemID);
            }
        }

        [Fact]
        public void PearlOfPolynesianWildsSlideDownOneRowOnEachFreeSpinAfterTheFirst()
        {
            using (var session = Enter("PearlOfPolynesian"))
            {
                WinPaysItsLines(session, WayWin);
                SpinToTrigger<PearlOfPolynesianTriggerFreeSpin>(session, Trigger(3));
                int spins = StartFreeSpins(session, NoWin("[[3,4,6],[1,5,7],[5,6,8],[6,7,9],[7,8,10]]"));
                // The wild on the second reel's top row moves down while the next free spin's reels turn.
                Assert.True(session.RunUntil(() => Object.FindObjectsOfType<iTween>().Any(t => t.name == "image_1_0")));
                Transform wild = Object.FindObjectsOfType<iTween>().First(t => t.name == "image_1_0").transform;
                float top = wild.localPosition.y;
                // The wild must move at least 100 local units below where it started.
                Assert.True(session.RunUntil(() => wild.localPosition.y < top - 100));
                // The tween must be gone once the reels are idle.
                Assert.True(session.RunUntil(() => RotationController.Instance.Status == SpinState.STATUS_IDLE && !Object.FindObjectsOfType<iTween>().Any(t => t.name == "image_1_0")));
                Assert.Equal(3, FinishFreeSpins(session, spins));
            }
        }
    }
}
