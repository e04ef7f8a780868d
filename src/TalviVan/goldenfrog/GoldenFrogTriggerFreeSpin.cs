/*
 * Drives the free-spin choose screen, where six buttons each offer a free-spin count and three
 * wild multipliers, the last button being a mystery choice. A click disables the buttons, sends
 * the chosen count and stores the button as the wild ID. The server reply arrives in
 * OnChooseFreeSpin, which saves the returned multipliers and total count. It then starts a
 * coroutine chain: ShowRandomResult reveals the mystery button's values, AddRandomCount runs the
 * super-mode count increase and multiplier clearing, and base.OnChooseFreeSpin is called last.
 * These steps share state through chooseButtons, resultMultiplier, resultFreeCount, is_super,
 * random, wild_id and the added flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using EvleRio;
using System.Collections.Generic;
using EvviRex;
using System;
using LitJson;

namespace TalviVan.goldenfrog
{
	/// <summary>
	/// Holds one choose button's UI parts and values. The count comes from the text after the last
	/// underscore in the object name when that text is shorter than 3 characters: "Btn_freespin_25"
	/// gives 25 and animation "boli_25", while "Btn_freespin_MysteryChoice" gives 0 and
	/// "boli_suiji".
	/// </summary>
	public class ChooseButton
	{
		public Transform transform;
		public Button button;
		public Text freeGameCount;
		public List<int> multiplierList;
		public int chooseCount;
		public string aniName;

		public ChooseButton(Transform trans, List<int> multipliers)
		{
			this.transform = trans;
			this.button = trans.GetComponent<Button> ();
			this.freeGameCount = TranformHelper.FindTransformWithName (trans, "FreeSpinCount").GetComponent<Text> ();
			if (trans.gameObject.name.Substring (trans.gameObject.name.LastIndexOf ("_") + 1).Length < 3) {
				this.chooseCount = (Convert.ToInt32 (trans.gameObject.name.Substring (trans.gameObject.name.LastIndexOf ("_") + 1)));
				this.aniName = "boli_" + trans.gameObject.name.Substring (trans.gameObject.name.LastIndexOf ("_") + 1);
			} else {
				this.chooseCount = 0;
				this.aniName = "boli_suiji";
			}
			this.multiplierList = new List<int> ();
			this.multiplierList.AddRange (multipliers);
		}
	}

	public class GoldenFrogTriggerFreeSpin : TriggerFreeSpin 
	{
		/// <summary>
		/// Length of each frame animation, and the wait that follows it in ShowRandomResult,
		/// AddFreeSpinCount and ClearMultiplier.
		/// </summary>
		private const float ANIMATION_TIME = 1.5f;
		private const float SHOW_TIME = 3.0f;

		private Image removing;
		private Image add;

		private Image choice;
		private Image multipliers;
		private Image freeGame;
		private Image sub;
		private Image img_bar;

		/// <summary>
		/// The three multiplier slots (img_1..img_3 and their txt) under the mystery button's
		/// img_bar.
		/// </summary>
		private Image[] imgs = new Image[3];
		private Text[] mc_multi = new Text[3];

		private ChooseButton[] chooseButtons;
		private List<int> resultMultiplier;

		private bool random;
		private bool is_super;
		private int wild_id;
		private int resultFreeCount;
		/// <summary>
		/// One flag per button, set by AddFreeSpinCount when its count-up finishes; AddRandomCount
		/// waits until all six are true.
		/// </summary>
		private bool[] added = new bool[6];

		/// <summary>
		/// Adds the fade-in component to the first child before base.Start, then builds the buttons
		/// in Init.
		/// </summary>
		protected override void Start ()
		{
			transform.GetChild (0).gameObject.AddComponent<ChooseFreeSpinFadeIn> ();
			base.Start ();
			Init ();
		}

		protected override void Init ()
		{
			try
			{
				// Order matters: indices 0 to 4 are the fixed counts 25, 20, 15, 10 and 6 with
				// rising multipliers, and index 5 is the mystery choice. ButtonOnClick stores
				// index+1 as the wild ID, and AddRandomCount maps back with wild_id-1.
				chooseButtons = new ChooseButton[6];
				chooseButtons [0] = new ChooseButton (TranformHelper.FindTransformWithName (this.transform, "Btn_freespin_25"),
					new List<int>(){2, 3, 5});
				chooseButtons [1] = new ChooseButton (TranformHelper.FindTransformWithName (this.transform, "Btn_freespin_20"),
					new List<int>(){3, 5, 8});
				chooseButtons [2] = new ChooseButton (TranformHelper.FindTransformWithName (this.transform, "Btn_freespin_15"),
					new List<int>(){5, 8, 10});
				chooseButtons [3] = new ChooseButton (TranformHelper.FindTransformWithName (this.transform, "Btn_freespin_10"),
					new List<int>(){8, 10, 15});
				chooseButtons [4] = new ChooseButton (TranformHelper.FindTransformWithName (this.transform, "Btn_freespin_6"),
					new List<int>(){15, 30, 40});
				chooseButtons [5] = new ChooseButton (TranformHelper.FindTransformWithName (this.transform, "Btn_freespin_MysteryChoice"),
					new List<int>(){0, 0, 0});

				// Each listener captures a literal index, so each button reports its own position.
				chooseButtons[0].button.onClick.AddListener(delegate { ButtonOnClick(0); });
				chooseButtons[1].button.onClick.AddListener(delegate { ButtonOnClick(1); });
				chooseButtons[2].button.onClick.AddListener(delegate { ButtonOnClick(2); });
				chooseButtons[3].button.onClick.AddListener(delegate { ButtonOnClick(3); });
				chooseButtons[4].button.onClick.AddListener(delegate { ButtonOnClick(4); });
				chooseButtons[5].button.onClick.AddListener(delegate { ButtonOnClick(5); });

				// These parts belong to the mystery button: choice and multipliers show before the
				// reveal, and Free_Games, sub, img_bar and the count text show after it.
				choice = TranformHelper.FindTransformWithName (chooseButtons [5].transform, "choice").GetComponent<Image>();
				multipliers = TranformHelper.FindTransformWithName (chooseButtons [5].transform, "multipliers").GetComponent<Image>();
				freeGame = TranformHelper.FindTransformWithName (chooseButtons [5].transform, "Free_Games").GetComponent<Image>();
				sub = TranformHelper.FindTransformWithName (chooseButtons [5].transform, "sub").GetComponent<Image>();
				img_bar = TranformHelper.FindTransformWithName (chooseButtons [5].transform, "img_bar").GetComponent<Image>();
			
				removing = TranformHelper.FindTransformWithName (this.transform, "removing").GetComponent<Image>();
				add = TranformHelper.FindTransformWithName (this.transform, "add").GetComponent<Image>();

				// Runs three times, once per multiplier slot, finding img_1..img_3 and the txt
				// inside each.
				for (int i = 0; i < mc_multi.Length; i++) {
					imgs [i] = TranformHelper.FindTransformWithName (img_bar.transform, "img_" + (i + 1).ToString ()).GetComponent<Image> ();
					mc_multi [i] = TranformHelper.FindTransformWithName (imgs [i].transform, "txt").GetComponent<Text> ();
				}
			
				freeGame.gameObject.SetActive (false);
				sub.gameObject.SetActive (false);
				chooseButtons[5].freeGameCount.gameObject.SetActive (false);
				img_bar.gameObject.SetActive (false);
			
				removing.gameObject.SetActive (false);
				add.gameObject.SetActive (false);

				// Read once here, so later changes to the stored flag are not seen by this
				// instance.
				is_super = GoldenFrog.GetIsSuper ();
				Debug.Log ("Is Super : " + is_super);
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
				Debug.LogError ("初始化UI出错");
			}
		}

		/// <summary>
		/// The clicked button becomes non-interactable and the others have their Button component
		/// disabled. The button's count is sent (0 for the mystery choice), and index+1 is stored
		/// as the wild ID: index 2 sends 15 and sets wild_id 3, which is stored as 103. random
		/// marks the mystery choice for ShowRandomResult.
		/// </summary>
		private void ButtonOnClick(int BtnIndex)
		{
		
			for (int i = 0; i < 6; i++) {
				if (i == BtnIndex) {
					chooseButtons [i].button.interactable = false;
				} else {
					chooseButtons [i].button.enabled = false;
				}
			}
			SendUserChoose(chooseButtons[BtnIndex].chooseCount);
			wild_id = GoldenFrog.SetWildID(BtnIndex);
			if (BtnIndex == 5) {
				random = true;
			}
		}

		/// <summary>
		/// Each wild_multipliers element is serialized to JSON text and converted, so [2,3,5]
		/// yields 2, 3, 5. On failure the coroutine still starts, using whatever resultMultiplier
		/// and resultFreeCount already hold.
		/// </summary>
		public override void OnChooseFreeSpin (ReceiveMessage message)
		{
			try
			{
				List<int> multipliers = new List<int>();
				JsonData multFreequency = JsonUtil.GetJsonData(message.Data, "wild_multipliers");
				for (int i = 0; i < multFreequency.Count; i++)
				{
					multipliers.Add(Convert.ToInt32(LitJson.JsonMapper.ToJson(multFreequency[i])));
					Debug.Log("multiplier_" + i + ":" + LitJson.JsonMapper.ToJson(multFreequency[i]));
				}
				resultMultiplier = new List<int> ();
				resultMultiplier.AddRange (multipliers);
				resultFreeCount = JsonUtil.GetInt(message.Data, "free_spin_count");
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
				Debug.LogError ("接收回调出错");
			}
			StartCoroutine(ShowRandomResult(message));
		}

		IEnumerator ShowRandomResult(ReceiveMessage message)
		{
				
			// Everything up to the reveal runs only for a successful reply; AddRandomCount starts
			// either way.
			if (message.IsSucceed () == true) {
			int free_spin_count = 0;
			
				// Three cases fill the mystery button: it was chosen in a super game, it was
				// chosen in a normal game, or it was not chosen and gets decoy values.
				if (random == true) {
				if (is_super == true) {
					try
					{
						// Range(0, 5) with ints picks 0..4, so only fixed buttons are drawn, never
						// the mystery one.
						free_spin_count = chooseButtons [UnityEngine.Random.Range(0, 5)].chooseCount;
						// If no fixed package count lies in [resultFreeCount-10, resultFreeCount),
						// the server total is shown directly.
						bool canMatch = false;
						for (int i = 0; i < (chooseButtons.Length - 1); i++) {
							if (chooseButtons [i].chooseCount < resultFreeCount && (resultFreeCount - chooseButtons [i].chooseCount) <= 10) {
								canMatch = true;
							}
						}
						if (canMatch == false) {
							free_spin_count = resultFreeCount;
						}
						// Redraws until the count is below resultFreeCount and within 10 of it, so
						// the super increase shown later is 1..10. For example, resultFreeCount 28
						// accepts 25 or 20 (gaps 3 and 8) and rejects 15 (gap 13).
						while (canMatch && ((free_spin_count >= resultFreeCount) || (Mathf.Abs (resultFreeCount - free_spin_count) > 10))) {
							free_spin_count = chooseButtons [UnityEngine.Random.Range(0, 5)].chooseCount;
						}

						// AddRandomCount subtracts the mystery button's count from
						// resultFreeCount, so it is set here before that runs.
						chooseButtons [5].chooseCount = free_spin_count;
						for (int i = 0; i < (chooseButtons.Length - 1); i++) {
							// Copies the fixed button whose third multiplier equals the last
							// server multiplier; a last value of 8 matches index 1 (3, 5, 8). The
							// third values 5, 8, 10, 15 and 40 are distinct, so at most one button
							// matches, and with no match the list keeps its zeros.
							if (resultMultiplier [(resultMultiplier.Count - 1)] == chooseButtons [i].multiplierList [2]) {
								chooseButtons [5].multiplierList = new List<int> ();
								chooseButtons [5].multiplierList.AddRange (chooseButtons [i].multiplierList);
							}
						}
					}
					catch (Exception ex)
					{
						Debug.LogError (ex);
						Debug.LogError ("Super中选中随机项次数计算错误");
					}
				} else {
					try
					{
						// In a normal game the mystery button shows the server's count and
						// multipliers unchanged.
						free_spin_count = resultFreeCount;
						Debug.Log ("freeSpinCount:" + free_spin_count);

						chooseButtons [5].multiplierList = new List<int> ();
						chooseButtons [5].multiplierList.AddRange (resultMultiplier);
					}
					catch (Exception ex)
					{
						Debug.LogError (ex);
					}

				}
			} else {
				try
				{
					// Not chosen: the count and the multipliers come from two independent draws,
					// so they may belong to different buttons.
					free_spin_count = chooseButtons [UnityEngine.Random.Range (0, 5)].chooseCount;
					chooseButtons [5].multiplierList = new List<int> ();
					chooseButtons [5].multiplierList.AddRange (chooseButtons [UnityEngine.Random.Range (0, 5)].multiplierList);
				}
				catch (Exception ex)
				{
					Debug.LogError (ex);
				}
			}
			// After 0.5s the choice and multipliers art play their frame animations for
			// ANIMATION_TIME, and then they are swapped for the count and the multiplier slots.
			yield return new WaitForSecondsRealtime (0.5f);

			CreatFrameAnimation (choice.gameObject, "choose", ANIMATION_TIME);
			CreatFrameAnimation (multipliers.gameObject, "up", ANIMATION_TIME);
			yield return new WaitForSecondsRealtime (ANIMATION_TIME);

			try
			{
				choice.gameObject.SetActive (false);
				multipliers.gameObject.SetActive (false);

				freeGame.gameObject.SetActive (true);
				sub.gameObject.SetActive (true);
				img_bar.gameObject.SetActive (true);
				chooseButtons [5].freeGameCount.gameObject.SetActive (true);

				// Fills one slot per multiplier; with fewer than three multipliers, the remaining
				// slots keep their earlier text.
				for (int i = 0; i < chooseButtons [5].multiplierList.Count; i++) {
					mc_multi [i].text = "x" + chooseButtons [5].multiplierList [i].ToString ();
				}
				chooseButtons [5].freeGameCount.text = (free_spin_count).ToString ();
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
			}

			}
			// Also starts after a failed reply; AddRandomCount then skips the super steps and only
			// pulses the count before calling the base handler.
			StartCoroutine (AddRandomCount (message));
		}

		/// <summary>
		/// Adds a new FrameAnimation component to the object on every call and plays the named
		/// animation over animationTime.
		/// </summary>
		private void CreatFrameAnimation(GameObject gameObject, string animationName, float animationTime)
		{
			try
			{
				FrameAnimation frame = gameObject.AddComponent<FrameAnimation> ();
				frame.SetRecover (false);
				frame.InitAnimationList (animationName);
				frame.Play (animationTime, 0, 1);
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
				Debug.LogError ("创建动画出错");
			}
		}

		IEnumerator AddRandomCount(ReceiveMessage message)
		{
			// wild_id is 1..6 from ButtonOnClick, so this is the index of the clicked button.
			int selectedIndex = wild_id - 1;
				
			// The count increase and the multiplier clearing run only for a super game with a
			// successful reply.
			if (is_super == true && message.IsSucceed () == true) {
				yield return new WaitForSecondsRealtime(0.5f);
				if (add != null) {
					add.gameObject.SetActive (true);
				}

				int add_count = 0;
				int[] add_counts = new int[6];
				try
				{
					// The chosen button's increase is exactly what brings its count to the server
					// total (28 - 20 = 8). Every other button gets a decoy of 3..9, because the
					// int Range excludes 10.
					add_count = resultFreeCount - chooseButtons [selectedIndex].chooseCount;
					for (int i = 0; i < 6; i++) {
						if (i == selectedIndex) {
							add_counts [i] = add_count;
						} else {
							add_counts [i] = UnityEngine.Random.Range (3, 10);
						}
					}
					// One button other than the chosen one gets a larger decoy of 10..12.
					int randomID = UnityEngine.Random.Range(0, 6);
					while (randomID == selectedIndex) {
						randomID = UnityEngine.Random.Range (0, 6);
					}
					add_counts[randomID] = UnityEngine.Random.Range(10, 13);
				}
				catch (Exception ex)
				{
					Debug.LogError (ex);
					Debug.LogError ("FreeSpin次数增加计算出错");
				}

				try
				{
					// Six count-up coroutines run in parallel, and each sets its added flag when
					// it finishes.
					for (int i = 0; i < 6; i++) {
						StartCoroutine (AddFreeSpinCount (add_counts [i], i));
					}
				}
				catch (Exception ex)
				{
					Debug.LogError (ex);
					Debug.LogError ("FreeSpin次数增加启动协程出错");
				}

				// Continues only after every button has finished counting up.
				yield return new WaitUntil (() => {
					return (added [0] == true) && (added [1] == true) && (added [2] == true) && (added [3] == true) && (added [4] == true) && (added [5] == true);
				});
				//增幅时间判定为1秒
				yield return new WaitForSecondsRealtime (1.0f);
				if (add != null) {
					add.gameObject.SetActive (false);
				}
				yield return new WaitForSecondsRealtime(0.5f);
				if (removing != null) {
					removing.gameObject.SetActive (true);
					removing.transform.SetAsLastSibling ();
				}
				yield return new WaitForSecondsRealtime (1.0f);
				//清除出现时间判定为1秒

				int clear_count = UnityEngine.Random.Range (3, 6);
				// Row 1 clears 3..5 other buttons. With fewer than 3 server multipliers, one fewer
				// decoy is drawn and the chosen button is added, so its row-1 slot is cleared too.
				if (resultMultiplier.Count < 3) {
					clear_count--;
				}
				List<int> clearIDList = new List<int> ();
				int clearID = 0;
				try {
					// Draws distinct indices other than the chosen one; there are 5 such indices
					// and clear_count is at most 5, so the redraw loop can finish.
					for (int i = 0; i < clear_count; i++) {
						clearID = UnityEngine.Random.Range (0, 6);
						while (clearID == selectedIndex || (clearIDList.Contains (clearID))) {
							clearID = UnityEngine.Random.Range (0, 6);
						}
						clearIDList.Add (clearID);
					}
					if (resultMultiplier.Count < 3) {
						clearIDList.Add (selectedIndex);
					}
				} catch (Exception ex)
				{
					Debug.LogError (ex);
					Debug.LogError ("清除动画第一行计算出错");
				}
				try
				{
					for (int i = 0; i < clearIDList.Count; i++) {
						// Row 1 is img_1 under each listed button.
						StartCoroutine (ClearMultiplier (clearIDList [i], 1));
					}
				}
				catch (Exception ex)
				{
					Debug.LogError (ex);
					Debug.LogError ("清除动画第一行启动协程出错");
				}

				yield return new WaitForSecondsRealtime (3.0f);

				// Row 2 clears 1..2 buttons, drawn only from those cleared in row 1. With a single
				// server multiplier the chosen button also loses row 2, which leaves only its
				// third slot.
				clear_count = UnityEngine.Random.Range (1, 3);
				if (resultMultiplier.Count < 2) {
					clear_count--;
				}
				List<int> clearIDList2 = new List<int> ();
				clearID = 0;
				try {
					for (int i = 0; i < clear_count; i++) {
						// clearIDList always holds at least as many non-chosen indices as this row
						// needs, so the redraw loop can finish.
						clearID = clearIDList [UnityEngine.Random.Range (0, clearIDList.Count)];
						while (clearID == selectedIndex || (clearIDList2.Contains (clearID))) {
							clearID = clearIDList [UnityEngine.Random.Range (0, clearIDList.Count)];
						}
						clearIDList2.Add (clearID);
					}
					if (resultMultiplier.Count < 2) {
						clearIDList2.Add (selectedIndex);
					}
				}
				catch (Exception ex)
				{
					Debug.LogError (ex);
					Debug.LogError ("清除动画第二行计算出错");
				}
				try
				{
					for (int i = 0; i < clearIDList2.Count; i++) {
						StartCoroutine (ClearMultiplier (clearIDList2 [i], 2));
					}
				}
				catch (Exception ex)
				{
					Debug.LogError (ex);
					Debug.LogError ("清除动画第二行启动协程出错");
				}

				// Gives the row-2 animations their ANIMATION_TIME and a margin before the removing
				// art is hidden.
				yield return new WaitForSecondsRealtime (3.0f);

				removing.gameObject.SetActive (false);
			} 

			// Runs on every path and pulses the chosen button's count three times over 3 seconds;
			// the 3-second wait below lets the pulses finish before the base handler runs.
			StartCoroutine(ShowResult (chooseButtons [selectedIndex].freeGameCount));
	

			yield return new WaitForSecondsRealtime (3.0f);
			//ShowResult的Wait时间为3秒

			base.OnChooseFreeSpin(message);
				
		}

		IEnumerator ShowResult(Text freeGameCount)
		{
			// Each of the three pulses scales the text to 1.5 and back to 1, taking 0.5s each way.
			for (int i = 0; i < 3; i++) {
				iTween.ScaleTo (freeGameCount.gameObject, new Vector3 (1.5f, 1.5f, 1.5f), 0.5f);
				yield return new WaitForSecondsRealtime (0.5f);
				iTween.ScaleTo (freeGameCount.gameObject, new Vector3 (1.0f, 1.0f, 1.0f), 0.5f);
				yield return new WaitForSecondsRealtime (0.5f);
			}
		}

		/// <summary>
		/// Waits ANIMATION_TIME, then counts up by one from the displayed number. A step waits 0.3s
		/// while more than 3 remain, 0.9s while 3 or 2 remain, and 1.7s for the last. Adding 5
		/// waits 0.3+0.3+0.9+0.9+1.7 = 4.1s.
		/// </summary>
		IEnumerator AddFreeSpinCount(int add_count, int index)
		{
			yield return new WaitForSecondsRealtime (ANIMATION_TIME);
		
			// The text must hold a plain integer; the mystery button's text is set in
			// ShowRandomResult.
			int free_spin_count = Convert.ToInt32 (chooseButtons [index].freeGameCount.text);
			int added_count = free_spin_count + add_count;
			while (free_spin_count < added_count) {
				if ((added_count - free_spin_count) > 3) {
					yield return new WaitForSecondsRealtime (0.3f);
				} else if ((added_count - free_spin_count) > 1) {
					yield return new WaitForSecondsRealtime (0.9f);
				} else {
					yield return new WaitForSecondsRealtime (1.7f);
				}
			
				free_spin_count++;
				chooseButtons [index].freeGameCount.text = free_spin_count.ToString ();
			}
			added [index] = true;
		}

		/// <summary>
		/// Plays the button's boli animation on img_&lt;row&gt; and deletes that slot's txt at
		/// once, then destroys the slot itself after ANIMATION_TIME.
		/// </summary>
		IEnumerator ClearMultiplier(int btnIndex, int row)
		{
			try
			{
				CreatFrameAnimation (TranformHelper.FindTransformWithName (chooseButtons [btnIndex].transform, "img_" + row.ToString ()).gameObject, chooseButtons [btnIndex].aniName, ANIMATION_TIME);
				Destroy(TranformHelper.FindTransformWithName (TranformHelper.FindTransformWithName (chooseButtons [btnIndex].transform, "img_" + row.ToString ()), "txt").gameObject);
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
			}
			yield return new WaitForSecondsRealtime (ANIMATION_TIME);
			try
			{
				Destroy (TranformHelper.FindTransformWithName (chooseButtons [btnIndex].transform, "img_" + row.ToString ()).gameObject);
			}
			catch (Exception ex)
			{
				Debug.LogError (ex);
			}
		}

	}
}
