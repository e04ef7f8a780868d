using System.Linq;
using LitJson;
using TalviVan;
using TalviVan.sunandmoon;
using TalviVan.twocan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>SunAndMoon (5 x 3, 20 lines; 0 the sun and 1 the moon are both scatters, 2 the pyramid
    /// drawn over a bonus cell) and TwoCan (5 x 3, 20 lines; 0 scatter, 1 the toucan wild that brings
    /// a new wild in free spins). Each is entered by a player of level 40 (they unlock by level).</summary>
    public class SunAndMoonAndTwoCanTests
    {
        static string Win() { return Find("Label_Win").GetComponent<Text>().text; }

        static GameSession Enter(string theme) { return EnterAtLevel(theme, 40); }

        /// <summary>From a spin that won free spins: starts them with firstFree as the first one's result and rest
        /// as the others', collects and waits for normal play; answers the free spins played.</summary>
        static int PlayFreeSpins(GameSession session, string firstFree, string rest, System.Action duringFirst = null)
        {
            session.WaitForButton("start");
            GameSession.SetTestData(firstFree);
            int spins = session.Server.Received("slots_spin");
            session.Click("start");
            Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController && session.Server.Received("slots_spin") > spins));
            GameSession.SetTestData(rest);
            if (duringFirst != null) duringFirst();
            session.WaitForButton("collect", 60);
            GameSession.SetTestData(null);
            int played = session.Server.Received("slots_spin") - spins;
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
            return played;
        }

        const string Plain = "{\"item_list\":[[3,4,6],[4,5,7],[5,6,8],[6,7,9],[7,8,9]],\"hit_lines\":[],\"total_wins\":0,\"wild_positions\":[]}";
        const string SunWin = "{\"item_list\":[[3,4,6],[3,5,7],[3,6,8],[6,7,9],[7,8,9]],\"bonus_positions\":[[1,2],[3,0]],\"hit_lines\":[[2,3,3,20000]],\"total_wins\":20000,\"win_ratio\":2}";
        // A sun, a moon and a sun on the first three reels win; the sun on the last reel is past the break.
        const string SunFree = "{\"item_list\":[[0,4,6],[5,1,7],[0,5,8],[6,7,9],[0,8,3]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":2}";

        [Fact]
        public void SunAndMoonPyramidsLandOverTheirCellsAndTheSunAndMoonStartFreeSpins()
        {
            using (var session = Enter("SunAndMoon"))
            {
                long coins = session.Server.GetCoins(session.DeviceId);
                Spin(session, SunWin);
                var pyramids = SunAndMoonRotationController.Instance.GetItemImagePyramid();
                Assert.Equal(new[] { "1,2", "3,0" }, pyramids.Select(p => p.Column + "," + p.Row));
                Assert.All(pyramids, p => Assert.Equal(2, p.Item.symbol.ItemID));
                Assert.Same(RotationController.Instance.GetItemImage(1, 2).Image.transform, pyramids[0].Image.transform.parent);
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<SunAndMoonSpecialFeaturePlayer>() != null));
                // The bonus player removes the pyramids when it stops; the line win follows.
                Assert.True(session.RunUntil(() => SunAndMoonRotationController.Instance.GetItemImagePyramid().Count == 0 && Win() == "$20,000"));
                Assert.Equal(coins - ThemeSession.Instance.TotalBets + 20000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Idle()));

                Spin(session, SunFree);
                // Only the unbroken run of suns and moons from the first reel plays.
                var playing = RotationController.Instance.GetItemImageList().Where(i => i.Image.GetComponents<FrameAnimation>().Length > 0);
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<SunAndMoonFreeSpinHitPlayer>() != null && playing.Any()));
                Assert.Equal(new[] { "0,0", "1,1", "2,0" }, playing.Select(i => i.Column + "," + i.Row).OrderBy(s => s));
                session.WaitForButton("start");
                Assert.Equal("2", Find("times").GetComponent<Text>().text);
                Assert.Equal(2, PlayFreeSpins(session, Plain, Plain));
            }
        }

        [Fact]
        public void SunAndMoonCountsTheSunAndTheMoonAsScattersFromTwoOn()
        {
            using (var session = Enter("SunAndMoon"))
            {
                var helper = SlotsClasses.GetDefault().GetRotationUnitHelperInst();
                Assert.True(helper.IsScatter(0) && helper.IsScatter(1) && !helper.IsScatter(2));
                SpinResult Result(string items) { return new SunAndMoonSpinResult(JsonMapper.ToObject("{\"item_list\":" + items + ",\"hit_lines\":[]}")); }
                // A moon on the first reel is enough to speed up the second; a break stops it.
                Assert.True(helper.IsSpeedUp(Result("[[1,4,6],[3,5,7],[3,6,8],[6,7,9],[7,8,9]]"), 1));
                Assert.False(helper.IsSpeedUp(Result("[[3,4,6],[1,5,7],[3,6,8],[6,7,9],[7,8,9]]"), 2));
                Assert.Empty(((SunAndMoonSpinResult)Result("[[3,4,6],[3,5,7],[3,6,8],[6,7,9],[7,8,9]]")).bonus_positions);
            }
        }

        const string TwoCanFree = "{\"item_list\":[[0,4,6],[3,0,7],[5,6,0],[6,7,9],[7,8,2]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":2}";
        // The toucan on reel 1 brings a wild to reel 3's middle (a 6 there); the spin also wins two more.
        const string TwoCanWild = "{\"item_list\":[[3,1,4],[4,5,7],[5,6,8],[6,7,9],[7,8,2]],\"wild_positions\":[[2,1]],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":2}";

        [Fact]
        public void TwoCanToucanBringsAWildInFreeSpinsAndARetriggerShowsTheExtraSpins()
        {
            using (var session = Enter("TwoCan"))
            {
                long coins = session.Server.GetCoins(session.DeviceId);
                Spin(session, "{\"item_list\":[[3,4,6],[3,5,7],[3,6,8],[6,7,9],[7,8,9]],\"hit_lines\":[[2,3,3,30000]],\"total_wins\":30000,\"win_ratio\":2}");
                Assert.True(session.RunUntil(() => Win() == "$30,000"));
                Assert.Equal(coins - ThemeSession.Instance.TotalBets + 30000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Idle()));

                Spin(session, TwoCanFree);
                session.WaitForButton("start");
                Assert.Equal("2", Find("times").GetComponent<Text>().text);
                int played = PlayFreeSpins(session, TwoCanWild, Plain, () =>
                {
                    Assert.True(session.RunUntil(() => ThemeSession.Instance.SpinResult is TwoCanSpinResult r && r.wild_positions.Count > 0
                        && RotationController.Instance.Status == SpinState.STATUS_IDLE));
                    var result = (TwoCanSpinResult)ThemeSession.Instance.SpinResult;
                    Assert.Equal(1, result.GetItemList(2)[1].symbol.ItemID);
                    Assert.Equal(new[] { 6 }, result.originID);
                    var cell = RotationController.Instance.GetItemImage(2, 1).Image;
                    // The cell shows the drawn symbol until the toucan has flown back with the wild.
                    Assert.Equal("slots__twocan__symbol__symbol_06", cell.overrideSprite.name);
                    Assert.True(session.RunUntil(() => cell.overrideSprite.name == "slots__twocan__symbol__symbol_01", 30));
                    Assert.True(session.RunUntil(() => Object.FindObjectOfType<TwoCanExtraTriggerFreeSpin>() != null && Find("times") != null, 30));
                    Assert.Equal("2", Find("times").GetComponent<Text>().text);
                });
                Assert.Equal(4, played);
            }
        }
    }
}
