using System.Linq;
using TalviVan;
using TalviVan.weathofpanda;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>WeathOfPanda: 5 columns of 3 rows, 20 lines; 1 wild, 8 to 10 pandas (wild in free spins); the letters
    /// P A N D A (101 to 104) are laid on the cells of panda_item_positions ([column, row]) and spell the free spins.</summary>
    public class WealthOfPandaTests
    {
        const string Win = "{\"item_list\":[[3,2,6],[4,2,7],[5,2,8],[6,2,9],[7,2,10]],\"panda_item_positions\":[],\"hit_lines\":[[1,2,5,50000]],\"total_wins\":50000,\"win_ratio\":2}";
        const string Panda = "{\"item_list\":[[3,2,6],[4,5,7],[5,2,8],[6,2,9],[7,5,10]],\"panda_item_positions\":[[0,1],[1,0],[2,2],[3,1],[4,0]],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0,\"free_spin_count\":2}";
        const string FreeWithPandas = "{\"item_list\":[[8,2,6],[4,9,7],[5,2,10],[6,2,9],[7,5,3]],\"panda_item_positions\":[],\"hit_lines\":[],\"total_wins\":0,\"win_ratio\":0}";

        static GameSession Enter()
        {
            var session = new GameSession(json => json["new_player"]["level"] = 40);
            session.EnterLobby();
            session.EnterTheme("WeathOfPanda");
            return session;
        }

        [Fact]
        public void PandaSpelledAcrossTheReelsStartsFreeSpinsWhereThePandasTurnWild()
        {
            using (var session = Enter())
            {
                // A drawn spin carries the theme's reply keys: no letters.
                Spin(session, null);
                Assert.Empty(((WeathOfPandaSpinResult)ThemeSession.Instance.SpinResult).pandaItemPositions);
                Assert.True(session.RunUntil(() => Idle()));

                long coins = session.Server.GetCoins(session.DeviceId);
                Spin(session, Win);
                Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == "$50,000"));
                Assert.Equal(coins - ThemeSession.Instance.TotalBets + 50000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Idle()));

                Spin(session, Panda);
                // Each letter lies over its cell, and the cell now holds the letter: P A N D A.
                int[] rows = { 1, 0, 2, 1, 0 };
                Assert.Equal(new[] { 101, 102, 103, 104, 102 }, Enumerable.Range(0, 5).Select(c => RotationController.Instance.GetItemImage(c, rows[c]).Item.symbol.ItemID));
                Assert.All(Enumerable.Range(0, 5), c => Assert.Same(RotationController.Instance.GetItemImage(c, rows[c]).Image.transform, Find("image_" + c).transform.parent));
                // The letters gather on the free_win panel before the trigger shows.
                Assert.True(session.RunUntil(() => Find("A_2") != null));
                Assert.True(session.RunUntil(() => Find("zhuzi") != null && Find("zhuzi").GetComponent<FrameAnimation>() != null));
                session.WaitForButton("start", 30);
                Assert.Null(Find("playPlane"));
                Assert.Null(Find("A_2"));
                GameSession.SetTestData(FreeWithPandas);
                int spins = session.Server.Received("slots_spin");
                session.Click("start");
                Assert.True(session.RunUntil(() => UILogicController.Instance is FreeUILogicController));
                // The pandas on the reels turn wild with the scene, and the play frame hidden under the trigger is back.
                Assert.Equal(1, RotationController.Instance.GetItemImage(3, 2).Item.symbol.ItemID);
                Assert.NotNull(Find("playPlane"));
                Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") > spins && RotationController.Instance.Status == SpinState.STATUS_IDLE));
                Assert.Equal(1, RotationController.Instance.GetItemImage(0, 0).Item.symbol.ItemID);
                Assert.Equal(1, RotationController.Instance.GetItemImage(2, 2).Item.symbol.ItemID);
                GameSession.SetTestData(null);
                session.WaitForButton("collect", 60);
                Assert.Equal(2, session.Server.Received("slots_spin") - spins);
                session.Click("collect");
                Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
                Home(session);
            }
        }

        /// <summary>A base-game result with the letters on these [column, row] cells.</summary>
        static SpinResult Letters(string positions)
        {
            return new WeathOfPandaSpinResult(LitJson.JsonMapper.ToObject("{\"item_list\":[[3,2,6],[4,5,7],[5,2,8],[6,2,9],[7,5,10]],\"hit_lines\":[],\"panda_item_positions\":" + positions + "}"));
        }

        [Fact]
        public void TheLastReelSpeedsUpWhileItCanStillSpellPandaAndTheLettersSoundInTurnFromTheLeft()
        {
            using (var session = Enter())
            {
                var helper = new WeathOfPandaRotationUnitHealper();
                Assert.True(helper.IsSpeedUp(Letters("[[0,0],[1,1],[2,2],[3,0]]"), 4));
                Assert.False(helper.IsSpeedUp(Letters("[[0,0],[1,1],[2,2],[3,0]]"), 3));
                Assert.True(helper.IsSpeedUp(Letters("[[0,0],[1,1],[2,2],[3,0],[4,1]]"), 4));
                // Four letters with one on the last reel: a reel before it lacks its letter.
                Assert.False(helper.IsSpeedUp(Letters("[[0,0],[1,1],[2,2],[4,0]]"), 4));
                Assert.False(helper.IsSpeedUp(Letters("[[0,0],[1,1],[2,2]]"), 4));

                SpinResult gap = Letters("[[0,0],[1,1],[3,0]]");
                Assert.Equal(new[] { "scatter_1", "scatter_2", null, null, null }, Enumerable.Range(0, 5).Select(c => helper.GetScatterSound(gap, c)));
                Assert.True(Enumerable.Range(101, 4).All(helper.IsScatter));
            }
        }
    }
}
