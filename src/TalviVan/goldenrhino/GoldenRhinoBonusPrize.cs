/*
 * Shows a dialog for collecting bonus winnings and then returns the game to the normal scene.
 * Start plays the open sound, disables spinning, writes the session's TotalWins into Label_Win,
 * wires Btn_Collect to GetBonusWon and hides playPlane. GetBonusWon adds the coins to the top bar,
 * clears free spins, switches scenes, re-enables spinning, shows playPlane again and destroys the
 * dialog.
 */
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoBonusPrize : MonoBehaviour
	{
		private Transform playPlane;

		void Start() 
		{
			SlotsSoundPlayer.Instance.PlayCollectDialogOpen();

			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);

			Text total_win = TranformHelper.FindTransformWithName(transform,"Label_Win").GetComponent<Text>();
			if(total_win != null)
			{
				// The 0,0 format groups thousands, so 1234567 shows as 1,234,567 and 5 shows as
				// 05.
				total_win.text = string.Format("{0:0,0}", ThemeSession.Instance.TotalWins);
			}

			Button btn_collect = TranformHelper.FindTransformWithName(transform,"Btn_Collect").GetComponent<Button>();
			if(btn_collect != null)
			{
				btn_collect.onClick.AddListener(GetBonusWon);
			}

			playPlane = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform,"playPlane");
			if(playPlane != null)
			{
				playPlane.gameObject.SetActive(false);
			}
		}

		void GetBonusWon()
		{
			SlotsSoundPlayer.Instance.PlayCollectDialogClose();

			TopBarUIController.Instance.add_user_coins.AddCoins(ThemeSession.Instance.TotalWins,2.0f,0.0f);

			ThemeSession.Instance.ClearFreeSpin();

			UILogicController.Instance.SwitchNormalScene();

			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);

			if(playPlane != null)
			{
				playPlane.gameObject.SetActive(true);
			}

			Destroy(gameObject);
		}
	}
}
