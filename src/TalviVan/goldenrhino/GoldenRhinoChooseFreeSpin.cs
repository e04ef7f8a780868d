/*
 * Runs the panel where the player picks a bonus payout, the normal free spins or super free spins.
 * Init wires three buttons to click handlers and fills their labels through UpdateUI. Each handler
 * greys out the other two choices. The bonus and super choices send a slots_feature_game request
 * through ChooseGameType, and the reply arrives in OnChooseFreeSpin. The choice is kept in
 * PlayerPrefs under the free spin type and super count keys, which the normal and free scene
 * controllers also write and read.
 */
using LitJson;
using EvviRex;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoChooseFreeSpin : TriggerFreeSpin
	{
		/// <summary>
		/// Static, so each Init overwrites them with the buttons of the most recently opened panel.
		/// </summary>
		public static Button btn_bonusPrize = null;
		public static Button btn_freeSpinCount = null;
		public static Button btn_superFreeSpin = null;

		/// <summary>
		/// True when the panel opens from a fresh trigger in the normal scene, false when the free
		/// scene's feature button opens it. It decides which counts UpdateUI shows and whether the
		/// super choice starts a new game.
		/// </summary>
		public bool isFrist = false;
		/// <summary>
		/// Amount from the last settlement reply; it is credited to the session and to the user.
		/// </summary>
		public static long totalwins = 0;

		private GoldenRhinoFreeUILogicController freeUIController;

		/// <summary>
		/// SetDestory(true) makes the free controller's WaitForDestroy hold the next spin until one
		/// of the choices clears the flag.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			freeUIController = GameObject.Find ("BackGround").GetComponent <GoldenRhinoFreeUILogicController> ();
			if (freeUIController != null) 
			{
				freeUIController.SetDestory (true);
			}

			Init();
		}

		protected override void Init()
		{
			btn_bonusPrize = TranformHelper.FindTransformWithName(transform,"Button_1").GetComponent<Button>();
			btn_freeSpinCount = TranformHelper.FindTransformWithName(transform,"Button_2").GetComponent<Button>();
			btn_superFreeSpin = TranformHelper.FindTransformWithName(transform,"Button_3").GetComponent<Button>();

			if(btn_bonusPrize != null)
			{
				btn_bonusPrize.onClick.AddListener(() => {
					ShowBonusPrizePanelClick();
				});
			}

			if(btn_freeSpinCount != null)
			{
				btn_freeSpinCount.onClick.AddListener(() => {
					EnterNormalFreeSceneClick();
				});
			}

			if(btn_superFreeSpin != null)
			{
				btn_superFreeSpin.onClick.AddListener(() => {
					SendSuperFreeSpinCountClick();
				});
			}

			// Runs last because it reads labels under all three buttons.
			UpdateUI ();
		}

		/// <summary>
		/// Disabling the chosen button's component stops further clicks on it, while the other two
		/// buttons become non-interactable with grey text. The panel then asks the server to settle
		/// all remaining free spins and stays open until OnChooseFreeSpin gets the reply.
		/// </summary>
		void ShowBonusPrizePanelClick()
		{
			btn_bonusPrize.enabled = false;
			btn_freeSpinCount.interactable = false;
			btn_superFreeSpin.interactable = false;

			Text[] children = btn_freeSpinCount.gameObject.GetComponentsInChildren<Text>();
			foreach (Text text in children)
			{
				text.color = new Color32( 135, 135, 135, 255);
			}

			children = btn_superFreeSpin.gameObject.GetComponentsInChildren<Text>();
			foreach (Text text in children)
			{
				text.color = new Color32( 135, 135, 135, 255);
			}

			ChooseGameType (ThemeSession.Instance.ThemeName, ThemeSession.Instance.FreeSpinLeft (), "settlement");
		}

		/// <summary>
		/// Takes the regular free spins without a server request. It stores the type as normal with
		/// a super count of 0, switches to the free scene and clears the free controller's waiting
		/// flag and feature request. It then re-enables the feature and spin buttons and closes the
		/// panel.
		/// </summary>
		void EnterNormalFreeSceneClick()
		{
			btn_bonusPrize.interactable = false;
			btn_freeSpinCount.enabled = false;
			btn_superFreeSpin.interactable = false;

			Text[] children = btn_bonusPrize.gameObject.GetComponentsInChildren<Text>();
			foreach (Text text in children)
			{
				text.color = new Color32( 135, 135, 135, 255);
			}

			children = btn_superFreeSpin.gameObject.GetComponentsInChildren<Text>();
			foreach (Text text in children)
			{
				text.color = new Color32( 135, 135, 135, 255);
			}

			SetFreeSpinType(false);
			SetSuperFreeSpinCount(0);
			UILogicController.Instance.SwitchFreeScene();

			freeUIController = GameObject.Find ("BackGround").GetComponent <GoldenRhinoFreeUILogicController> ();
			if (freeUIController != null) 
			{
				freeUIController.SetDestory (false);
				freeUIController.ShowFeature (false);
			}

			Transform feature = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent,"featureBtn");

			if (feature != null) 
			{
				feature.GetComponent<Button> ().interactable = true;
			}

			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);

			OnDestroyTrigger();
		}

		/// <summary>
		/// Re-enables the free scene first, then branches on whether this is a fresh trigger.
		/// </summary>
		void SendSuperFreeSpinCountClick()
		{
			btn_bonusPrize.interactable = false;
			btn_freeSpinCount.interactable = false;
			btn_superFreeSpin.enabled = false;

			Text[] children = btn_bonusPrize.gameObject.GetComponentsInChildren<Text>();
			foreach (Text text in children)
			{
				text.color = new Color32( 135, 135, 135, 255);
			}

			children = btn_freeSpinCount.gameObject.GetComponentsInChildren<Text>();
			foreach (Text text in children)
			{
				text.color = new Color32( 135, 135, 135, 255);
			}

			freeUIController = GameObject.Find ("BackGround").GetComponent <GoldenRhinoFreeUILogicController> ();
			if (freeUIController != null) 
			{
				freeUIController.SetDestory (false);
				freeUIController.ShowFeature (false);
			}

			Transform feature = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent,"featureBtn");

			if (feature != null) 
			{
				feature.GetComponent<Button> ().interactable = true;
			}

			BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);

			// From a fresh trigger, a quarter of the remaining spins are requested as super spins.
			// The count is stored and the free scene starts. When the panel was opened from the
			// free scene, it only closes.
			if (isFrist == true) 
			{
				// Integer division: 40 left gives 10, and 22 left gives 5.
				int spincount = ThemeSession.Instance.FreeSpinLeft() / 4;
				ChooseGameType (ThemeSession.Instance.ThemeName, spincount, "super_free_spin");
				SetFreeSpinType(true);
				SetSuperFreeSpinCount(spincount);
				UILogicController.Instance.SwitchFreeScene();
			}
			else 
			{
				OnDestroyTrigger();
			}
		}

		void SetSuperFreeSpinCount(int value)
		{
			PlayerPrefs.SetInt("GoldenRhinoSuperFreeSpinCount",value);
		}

		/// <summary>
		/// When no count is stored, this falls back to the remaining free spins, unlike the free
		/// controller's getter, which falls back to 0.
		/// </summary>
		public int GetSuperFreeSpinCount()
		{
			return PlayerPrefs.GetInt("GoldenRhinoSuperFreeSpinCount",ThemeSession.Instance.FreeSpinLeft());
		}

		/// <summary>
		/// gameType is settlement for the bonus payout or super_free_spin for the super choice, and
		/// free_spin_count is the number of spins to settle or grant.
		/// </summary>
		void ChooseGameType(string themeName,int free_spin_count,string gameType)
		{
			JsonData msgData = new JsonData();
			msgData ["theme_name"] = (JsonData)themeName;
			msgData ["feature_game"] = (JsonData)"select_free_spins";
			msgData ["free_spin_count"] = (JsonData)free_spin_count;
			msgData ["game_type"] = (JsonData)gameType;

			TcpClient.Instance.SocketSend ("slots_feature_game",msgData, null);
		}

		/// <summary>
		/// A stored 1 means super; any other value, or no entry, means normal.
		/// </summary>
		public bool IsSuperFreeSpin()
		{
			return PlayerPrefs.GetInt("GoldenRhino_freespin_type",0) == 1;
		}

		void SetFreeSpinType(bool isfree)
		{
			int freeType = isfree ? 1 : 0;
			PlayerPrefs.SetInt("GoldenRhino_freespin_type",freeType);
		}

		public void IsFrist(bool frist)
		{
			isFrist = frist;
		}

		/// <summary>
		/// Fills the button labels. The bonus button's max and min are 250 and 5 times TotalBets/40
		/// (integer division) times a spin count. A fresh trigger uses FreeSpinCount and otherwise
		/// FreeSpinLeft.
		/// </summary>
		public void UpdateUI()
		{
			Text participationText = TranformHelper.FindTransformWithName (btn_bonusPrize.transform,"max").GetComponent<Text>();
			// With TotalBets 4000 and 20 spins, max is 250*100*20 = 500000 and min is 5*100*20 =
			// 10000. A TotalBets below 40 gives 0.
			long psParam = 250L * (ThemeSession.Instance.TotalBets / 40L) * ThemeSession.Instance.FreeSpinLeft();
			if(isFrist == true)
			{
				psParam = 250L * (ThemeSession.Instance.TotalBets / 40L) * ThemeSession.Instance.FreeSpinCount();
			}
			participationText.text = string.Format("{0:0,0}", psParam);

			Text bonusText = TranformHelper.FindTransformWithName (btn_bonusPrize.transform,"min").GetComponent<Text>();
			long gamblingParam = 5L * (ThemeSession.Instance.TotalBets / 40L) * ThemeSession.Instance.FreeSpinLeft();
			if(isFrist == true)
			{
				gamblingParam = 5L * (ThemeSession.Instance.TotalBets / 40L) * ThemeSession.Instance.FreeSpinCount();
			}
			bonusText.text = string.Format("{0:0,0}", gamblingParam);

			Text freeSpinCountText = TranformHelper.FindTransformWithName (btn_freeSpinCount.transform,"freespinCount").GetComponent<Text>();
			// With no spins left, the label is blank instead of 0.
			if(ThemeSession.Instance.FreeSpinLeft() == 0)
			{
				freeSpinCountText.text = string.Empty;
			}
			else
			{
				freeSpinCountText.text = ThemeSession.Instance.FreeSpinLeft().ToString();
			}

			if(isFrist == true)
			{
				freeSpinCountText.text = ThemeSession.Instance.FreeSpinCount().ToString();
			}

			Text superFreeSpinCountText = TranformHelper.FindTransformWithName (btn_superFreeSpin.transform,"superCount").GetComponent<Text>();
			// A fresh trigger shows the same quarter of the remaining spins that
			// SendSuperFreeSpinCountClick will request.
			if(isFrist == true)
			{
				int spincount = ThemeSession.Instance.FreeSpinLeft() / 4;
				superFreeSpinCountText.text = spincount.ToString();
			}
			else
			{
				superFreeSpinCountText.text = ThemeSession.Instance.FreeSpinLeft().ToString();
			}

			// From the free scene, only one spin button is shown. It is the super button when the
			// stored super count is above 0 (or, with none stored, when spins remain); otherwise
			// it is the normal button.
			if (isFrist == false) 
			{
				if(GetSuperFreeSpinCount() > 0)
				{
					btn_superFreeSpin.gameObject.SetActive (true);
					btn_freeSpinCount.gameObject.SetActive (false);
					Debug.LogWarning ("is Super Free Spin");
				}
				else
				{
					btn_superFreeSpin.gameObject.SetActive (false);
					btn_freeSpinCount.gameObject.SetActive (true);
					Debug.LogWarning ("not Super Free Spin");	
				}
			}
		}

		/// <summary>
		/// Handles the server reply to slots_feature_game.
		/// </summary>
		public override void OnChooseFreeSpin(ReceiveMessage message)
		{
			if(JsonUtil.Contains(message.Data, "totalwins"))
			{
				// Settlement reply: the amount is credited to the session bonus and to the user's
				// coins, and both win labels are refreshed. The bonus prize dialog opens, the
				// reels return to idle with spinning enabled, animations are reset and the panel
				// closes.
				totalwins = (long) message.Data ["totalwins"];

				ThemeSession.Instance.AddBonusCoins (totalwins);

				EvleRio.UserData.user.AddCoins (totalwins);

				if(GoldenRhinoFreeUILogicController.boundPrizeWons != null )
				{
					GoldenRhinoFreeUILogicController.boundPrizeWons.text = ThemeSession.Instance.TotalWins.ToString();
				}

				if (BottomBarUIController.Instance.total_win_coins != null)
				{
					BottomBarUIController.Instance.total_win_coins.SetLabelCoins (ThemeSession.Instance.TotalWins); 
				}

				GameObject goldenRhinoBonusPrize = Instantiate(
					SlotsResourcesLoader.GetGameObject(
						EvleRio.ThemeManager.GetInstance ().GetThemeResourcesName () + "/prefabs/bonus_prize"
					),
					PlayBarUIController.Instance.basePanel.transform.parent
				);
				// Once added, its Start wires the collect button and hides playPlane.
				goldenRhinoBonusPrize.AddComponent<GoldenRhinoBonusPrize>();
				goldenRhinoBonusPrize.transform.localScale = DynamicAdaptation.GetScaleVector3(goldenRhinoBonusPrize.transform);

				RotationController.Instance.Status = SpinState.STATUS_IDLE;

				BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);

				AnimationChain.GetInstance().ResetAnimationState();

				OnDestroyTrigger();
			}
			else
			{
				// Any other reply carries a new free spin id and count. The count is passed in two
				// places, with the current TotalBets, to replace the active free spin before the
				// free scene starts.
				int freespinId = JsonUtil.GetInt(message.Data, "free_spin_id");
				int freespinCount = JsonUtil.GetInt(message.Data, "free_spin_count");

				ThemeSession.Instance._FreeSpinInfo.ReplaceFreeSpin(
					new FreeSpin(freespinId, freespinCount, freespinCount, 0, ThemeSession.Instance.TotalBets, null)
				);

				UILogicController.Instance.SwitchFreeScene();

				OnDestroyTrigger();
			}
		}
	}
}
