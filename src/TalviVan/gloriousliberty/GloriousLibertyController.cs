/*
 * Adds respin payout accounting, collection rewards and reel fixing during respins to the theme
 * controller.
 */
using System.Collections.Generic;
using EvleRio;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyController : ThemeController
	{

		protected override void UpdateSpinResultData(SpinResult result)
		{
			base.UpdateSpinResultData (result);
			GloriousLibertySpinResult mGloriousLibertySpinResult = (GloriousLibertySpinResult) result;
			// On the last respin, OtherWin minus all jackpot wins is added as bonus coins, so
			// jackpots are not counted twice. For example, OtherWin 1000 with jackpots of 300 and
			// 200 adds 500. Outside production the full OtherWin is also credited to the user.
			if(ThemeSession.Instance.IsLastRespin()){
				if(!ServerHelper.IsProduction()){
					UserData.user.AddCoins(mGloriousLibertySpinResult.OtherWin);
				}
                long val = mGloriousLibertySpinResult.OtherWin;
				foreach (JackpotWin win in mGloriousLibertySpinResult.JackpotWinList) {
					val-=win.coins;
				}

				ThemeSession.Instance.AddBonusCoins(val);
			}
		}
		
        public override void OnRotationStoped(SpinResult result)
        {
            base.OnRotationStoped(result);
            if (result == null) { return; }
            // Runs on a hit respin or outside respins; Times must equal settlement from
            // ThemeSpecialData, with 200 passed as GetInt's fallback.
            if(ThemeSession.Instance.IsHitRespin() ||!ThemeSession.Instance.IsInRespin()){
                GloriousLibertySpinResult mGloriousLibertySpinResult=(GloriousLibertySpinResult)result;
                int settlement = JsonUtil.GetInt(ThemeSession.Instance.ThemeSpecialData, "settlement", 200);
                if (mGloriousLibertySpinResult.Times == settlement)
                {   
                    if(!ServerHelper.IsProduction()){
                        UserData.user.AddCoins(mGloriousLibertySpinResult.Collect_Rewards);
                    }
                }
            }
        }


		#region SpeedUpAni
		/// <summary>
		/// During respins or on the last one, a column is fixed when every item in it has ItemID 2;
		/// otherwise the set is empty. For five columns where only column 3 is all 2, the result is
		/// {3}.
		/// </summary>
		protected override HashSet<int> GetFixedRotationGroups(SpinResult result)
		{
			var rotationGroups = new HashSet<int>();
			if(ThemeSession.Instance.HasReSpinLeft()||ThemeSession.Instance.IsLastRespin()){
				for (int i = 0; i < ThemeConfigPool.GetCurrentConfig().Columns; i++) {
					var IsFixed = true;
					foreach (var item in result.GetItemList(i)) {
						if (item.symbol.ItemID != 2) {
							IsFixed = false;
						}
					}
                    UnityEngine.Debug.Log("column"+i+"IsFixed :  "+IsFixed);
					if (IsFixed) {
						rotationGroups.Add(i);
					}
				}
			}
            return rotationGroups;
		}
		#endregion
	}
}
