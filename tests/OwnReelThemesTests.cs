using System;
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.ThemeSteps;

namespace Tests
{
    /// <summary>Themes with their own reels and features: DragonsFortune, BigKangaroo, ButterflyKiss, BuffaloCharge,
    /// SunAndMoon, TwoCan, WeathOfPanda, KingOfSunset. Each is entered by a player of level 40 (they unlock by level).</summary>
    public class OwnReelThemesTests
    {
        internal static GameSession Enter(string theme) { return EnterAtLevel(theme, 40); }

        /// <summary>Plays the rest of the free round (drawn spins), collects on the statement and waits for normal
        /// play; answers the free spins played since spins.</summary>
        static int FinishFreeSpins(GameSession session, int spins)
        {
            Assert.True(session.RunUntil(() => session.Server.Received("slots_spin") > spins));
            GameSession.SetTestData(NoScatter);
            session.WaitForButton("collect", 60);
            int played = session.Server.Received("slots_spin") - spins;
            session.Click("collect");
            Assert.True(session.RunUntil(() => UILogicController.Instance is NormalUILogicController && Idle(), 30));
            return played;
        }

        // DragonsFortune: 5 columns of 4 rows; 0 scatter, 1 wild, 14 the dragon that fills a dragon_lines column.
        const string DragonWin = "{\"item_list\":[[3,2,6,7],[4,2,7,8],[5,2,8,9],[6,2,9,3],[7,2,6,4]],\"dragon_lines\":[2],\"hit_lines\":[[1,2,5,40000]],\"total_wins\":40000,\"win_ratio\":2}";
        const string DragonFree = "{\"item_list\":[[0,4,6,7],[3,0,7,8],[5,6,0,9],[6,7,9,3],[7,8,6,4]],\"dragon_lines\":[],\"hit_lines\":[],\"total_wins\":0,\"free_spin_count\":2}";

        // The rest of a free round: drawn spins may win more free spins by chance.
        const string NoScatter = "{\"item_list\":[[3,4,5,6],[4,5,6,7],[5,6,7,8],[6,7,8,9],[7,8,9,3]],\"dragon_lines\":[],\"hit_lines\":[],\"total_wins\":0}";

        [Fact]
        public void DragonsFortuneDragonFillsItsReelAndAFreeSpinRetriggerShowsTheExtraSpins()
        {
            using (var session = Enter("DragonsFortune"))
            {
                long coins = session.Server.GetCoins(session.DeviceId);
                Spin(session, DragonWin);
                Assert.All(ThemeSession.Instance.SpinResult.GetItemList(2), item => Assert.Equal(14, item.symbol.ItemID));
                Assert.NotNull(Find("DragonAnimation"));
                Assert.True(session.RunUntil(() => Find("Label_Win").GetComponent<Text>().text == "$40,000"));
                Assert.Equal(coins - ThemeSession.Instance.TotalBets + 40000, session.Server.GetCoins(session.DeviceId));
                Assert.True(session.RunUntil(() => Idle()));

                Spin(session, DragonFree);
                session.WaitForButton("start");
                Assert.Equal("2", Find("times").GetComponent<Text>().text);
                // The first free spin wins two more: the extra-spins popup shows them and the round goes on.
                int spins = StartFreeSpins(session, DragonFree);
                Assert.True(session.RunUntil(() => UnityEngine.Object.FindObjectOfType<TalviVan.dragonsfortune.DragonsFortuneExtraTriggerFreeSpin>() != null, 30));
                GameSession.SetTestData(NoScatter);
                Assert.Equal("2", Find("times").GetComponent<Text>().text);
                Assert.Equal(4, FinishFreeSpins(session, spins));
            }
        }
    }
}
