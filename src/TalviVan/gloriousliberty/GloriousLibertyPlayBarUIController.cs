/*
 * Drives the theme's play bar through three modes. In normal play it shows a collection bar with a
 * fill meter and reward text. In free games it shows a free-spin counter. During respin it shows a
 * countdown, darkens view_1 and keeps copies of each landed bonus symbol in a separate view.
 * HitRespin starts the respin state, OnRotationStart lowers the counter, OnRotationStoped gathers
 * new bonus copies into BonusList and its two sublists, and EndRespin destroys them and restores
 * the music and bars. Outside free spins, collect symbols fly along Bezier paths to the collection
 * star.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyPlayBarUIController : PlayBarUIController
	{
		GameObject ReMaining, BonusView;
		public GameObject Collection_Bonus;
		GameObject Dark;
		GameObject freespinRemain;
		Text freeSpinCount;
		List<GameObject> reMainingList;
		ParticleSystem ps_Respin;
		Transform jackpotBar;
		GameObject Ptc_RespinFrame;
		/// <summary>
		/// Hides the base Instance; the as-cast yields null when the active play bar is of another
		/// type.
		/// </summary>
		public static new GloriousLibertyPlayBarUIController Instance {
			get {
				return PlayBarUIController.Instance as GloriousLibertyPlayBarUIController;
			}
		}
		/// <summary>
		/// Spins left in a respin round. It is set to 3 on a hit or reset, lowered at each respin
		/// spin start, and used directly as the index into reMainingList.
		/// </summary>
		public int _ReSpinLeft { get; private set;}
		/// <summary>
		/// Bonus count from the last result, which the normal UI logic controller compares against
		/// to decide whether to restore the countdown.
		/// </summary>
		public  int pre_BonusCount {get; private set;}
		public List<ItemImage> BonusList{ get; private set;}
		public List<ItemImage> BonusList_TOTALBET{ get; private set;}
		public List<ItemImage> BonusList_JACKPOT{ get; private set;}
		protected override void Awake()
		{
			// The lists must exist before any spin callback. The Collection_Bonus assigned in the
			// scene is destroyed and replaced by one built from the theme prefab.
			base.Awake ();
			BonusList = new List<ItemImage> ();
			BonusList_TOTALBET = new List<ItemImage> ();
			BonusList_JACKPOT = new List<ItemImage> ();
			Destroy (Collection_Bonus);
			CreatCollectionBar ();
		}
		void CreatBonusView()
		{
			// Built once and then kept; it takes playPlane's sibling index and view_1's size.
			if(BonusView==null) {
				BonusView = Instantiate (SlotsPrefabs.Viewport, view_1.parent);
				BonusView.transform.SetSiblingIndex (TranformHelper.FindTransformWithName (basePanel, "playPlane").GetSiblingIndex ());
				BonusView.GetComponent<RectTransform> ().sizeDelta = view_1.GetComponent<RectTransform> ().sizeDelta;
				BonusView.name = "BonusView";
			}
		}

		void CreatDark()
		{
			// Overlay sized to view_1; DestroyDark removes it.
			Dark= CreateImage ("glorious_dark", view_1, new Vector3 (0, 0, 0), "slots/basics/shadow").gameObject;
			Dark.GetComponent<RectTransform> ().sizeDelta = view_1.GetComponent<RectTransform> ().sizeDelta;
		}
		public void DestroyDark()
		{
			if (Dark != null) {
				Destroy (Dark);
			}
		}
		Image CreateImage(string name, Transform tf,Vector3 pos, string spritePath)
		{
			Image  Img = Instantiate (SlotsPrefabs.image, tf);
			Img.GetComponent<RectTransform> ().localPosition = pos;
			Img.name = name;
			Img.overrideSprite=SlotsResourcesLoader.GetSprite(spritePath);
			Img.SetNativeSize ();
			return Img;
		}
		public void EndRespin()
		{
			// Removes the copied bonus symbols and resets the counters. In free spins it returns
			// before ShowCollectionBar, so the collection bar stays hidden until EnterNormalGame
			// shows it.
			foreach (var bonus in BonusList) {
				if (bonus.Image != null) {
					Destroy (bonus.Image.gameObject);
				}
			}
			BonusList.Clear ();
			BonusList_TOTALBET.Clear ();
			BonusList_JACKPOT.Clear ();
			_ReSpinLeft = 0;
			pre_BonusCount = 0;
			SetFreeSpinRemain (true);
			Destroy(ReMaining);
			DestroyRespinFramePtc ();
			if (ThemeSession.Instance.IsFreeSpin ()) {
				SlotsMusicPlayer.Instance.PlayFreeBGM ();
				return;
			}
			SlotsMusicPlayer.Instance.PlayNormalBGM ();
			ShowCollectionBar ();
		}
		public void HitRespin(GloriousLibertySpinResult spinResult)
		{
			// Entering respin hides the collection bar and the free-spin counter, builds the
			// countdown at 3 and darkens view_1.
			HideCollectionBar ();
			SetFreeSpinRemain (false);
			CreatReMaining(spinResult);
			ReSpinFramePtc ();
			CreatDark ();
		}
		void SetFreeSpinRemain(bool isActive)
		{
			if (freespinRemain != null) {
				freespinRemain.gameObject.SetActive (isActive);
			}
		}
		void CreatReMaining(GloriousLibertySpinResult spinResult)
		{
			pre_BonusCount = spinResult.Bonus_Count;
			_ReSpinLeft = 3;
			Transform topJackpotPanel=TranformHelper.FindTransformWithName (transform, "topJackpotPanel");
			GameObject go = SlotsResourcesLoader.GetGameObject (EvleRio.ThemeManager.GetInstance ().GetThemeResourcesName () + "/prefabs/remainging");
			// Positioned inside basePanel with its adaptation scale, then moved under TopView;
			// SetParent keeps the world position.
			ReMaining = Instantiate (go, basePanel);
			ReMaining.transform.localPosition = new Vector3(0, 235f, 0)* DynamicAdaptation.GetPositionPercentage (ReMaining.transform); 
			ReMaining.transform.SetParent (TopView);
			ReMaining.name = "ReMaining";
			GameObject remainging0 = TranformHelper.FindTransformWithName (ReMaining.transform, "remaining_0").gameObject;
			GameObject remainging1 = TranformHelper.FindTransformWithName (ReMaining.transform, "remaining_1").gameObject;
			GameObject remainging2 = TranformHelper.FindTransformWithName (ReMaining.transform, "remaining_2").gameObject;
			GameObject remainging3 = TranformHelper.FindTransformWithName (ReMaining.transform, "remaining_3").gameObject;

			// Each index equals a number of spins left, so remaining_3 is shown at the start of
			// the round.
			reMainingList = new List<GameObject>{ remainging0, remainging1, remainging2, remainging3};
			SetReMainingButton (_ReSpinLeft);
		}
		void SetReMainingButton(int left)
		{
			// Only the child whose index equals left stays active. For example, left 2 shows
			// remaining_2 and hides the other three, and a left outside 0..3 hides all. The reset
			// particle plays only at 3.
			if (left == 3) {

				GameObject ptc_Go_Left = SlotsResourcesLoader.GetGameObject (EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/particle/respin_reset");
				ParticleSystem ps_left = ParticleManager.AddParticle (ptc_Go_Left, ReMaining.transform);
				ps_left.transform.localPosition = new Vector3 (0, 0, 0);
				ps_left.Play ();
			}

			for (int i = 0; i < reMainingList.Count; i++) {
				if (i == left) {
					reMainingList [i].SetActive (true);

				} else {
					reMainingList [i].SetActive (false);
				}
			}
		}
		public void ResetRespin()
		{
			_ReSpinLeft = 3;
			SlotsSoundPlayer.Instance.Play ("respin_reset");
			SetReMainingButton (_ReSpinLeft);
		}
		public void ResetBonusCount(int count)
		{
			pre_BonusCount = count;
		}
		public override void OnRotationStart ()
		{
			base.OnRotationStart ();
			if (ThemeSession.Instance.HasReSpinLeft ()) {
				SlotsSoundPlayer.Instance.Play ("respin_spin", TopView.gameObject);
			}

			if (ThemeSession.Instance.IsInRespin ()) {
				// Runs at each respin spin start, so three spins step the display through 3, 2, 1,
				// 0.
				_ReSpinLeft--;
				SetReMainingButton (_ReSpinLeft);
			}


		}
		public override void OnRotationStoped (SpinResult spinResult)
		{
			base.OnRotationStoped (spinResult);

			if (ThemeSession.Instance.IsInRespin () && !ThemeSession.Instance.IsHitRespin ()) {
				var music = TopView.GetComponent<AudioSource> ();	
				Destroy (music);
			}

			// Each bonus feature not already collected gets a copy of its reel symbol in
			// BonusView, with a clone of one of the symbol's children. The copy is filed under
			// BonusList_JACKPOT when its type is "JACKPOT", otherwise under BonusList_TOTALBET.
			if (ThemeSession.Instance.HasReSpinLeft ()) {
				CreatBonusView ();
				var glorResult = (GloriousLibertySpinResult)spinResult;
				var itemList = ItemImageToPosition (BonusList);
				foreach (var bonus in glorResult.Bonus_Feature) {
					if (!itemList.Contains (bonus.position)) {
						
						var from_Symbol = RotationController.Instance.GetItemImage (bonus.position);
						var to_Symbol = RotationController.Instance.CreateSymbol (from_Symbol);
						to_Symbol.Image.transform.SetParent (BonusView.transform);
						// Takes child 1 when the symbol has more than one child, otherwise child
						// 0; the clone is then named after the last child.
						var childCount = from_Symbol.Image.transform.childCount > 1?1:0;
						var particle = Instantiate (from_Symbol.Image.transform.GetChild (childCount).gameObject, to_Symbol.Image.transform);
						particle.name = from_Symbol.Image.transform.GetChild (from_Symbol.Image.transform.childCount - 1).gameObject.name;
						BonusList.Add (to_Symbol);
						if (bonus.type == "JACKPOT") {
							BonusList_JACKPOT.Add (to_Symbol);
						} else {
							BonusList_TOTALBET.Add (to_Symbol);
						}
					}
				}
				// BonusList is kept sorted by ItemImage.CompareTo after each round of additions.
				BonusList.Sort((x, y) => {
					return x.CompareTo(y);
				});
			}

			if (!ThemeSession.Instance.IsFreeSpin ()) {
				// The collection meter updates outside free spins, on the spin that triggers
				// respin or on a spin outside respin, but not on ordinary respin spins.
				if (ThemeSession.Instance.IsHitRespin () || !ThemeSession.Instance.IsInRespin ()) {
					StartCoroutine (RefreshCollectionBonus ((GloriousLibertySpinResult)spinResult));
				}
			}

		}
		List<Position> ItemImageToPosition(List<ItemImage> itemImages)
		{
			List<Position> positions = new List<Position> ();
			foreach (var item in itemImages) {
				positions.Add (new Position (item.Column,item.Row));
			}
			return positions;
		}

		/// <summary>
		/// Returning to normal play shows or rebuilds the collection bar and removes the free-spin
		/// counter at once.
		/// </summary>
		public override void EnterNormalGame ()
		{
			base.EnterNormalGame ();
			ShowCollectionBar ();
			if (freespinRemain != null) {
				DestroyImmediate (freespinRemain);
			}

		}
		void CreatCollectionBar()
		{
			Transform topJackpotPanel=TranformHelper.FindTransformWithName (transform, "topJackpotPanel");
			Collection_Bonus = Instantiate (SlotsResourcesLoader.GetGameObject (EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/collection"), basePanel);
			// Built in basePanel, then reparented to view_2, which becomes the last sibling while
			// the jackpot bar becomes the first.
			Collection_Bonus.transform.SetParent (view_2);
			Collection_Bonus.transform.localPosition = new Vector3 (0, 250f) * DynamicAdaptation.GetPositionPercentage (Collection_Bonus.transform)  ;
			Collection_Bonus.name = "Collection_Bonus";
			InitCollection_Bonus (Collection_Bonus);
			Collection_Bonus.transform.parent.SetAsLastSibling ();
			jackpotBar = TranformHelper.FindTransformWithName (transform, "JackpotBar");
			jackpotBar.SetAsFirstSibling ();
		}

		void ShowCollectionBar()
		{
			// A destroyed bar is rebuilt, which also leaves it shown.
			if (Collection_Bonus == null) {
				CreatCollectionBar ();
				return;
			}
			Collection_Bonus.SetActive(true);

		
		}
		void HideCollectionBar()
		{
			if (Collection_Bonus == null)
				return;
			
			Collection_Bonus.SetActive(false);

		}
		void DestroyCollectionBar()
		{
			if (Collection_Bonus != null) {
				Destroy (Collection_Bonus);
			}
		}
		public void ReSpinFramePtc()
		{
		}
		public void DestroyRespinFramePtc ()
		{
		}
		void InitCollection_Bonus(GameObject collection_Bonus)
		{
			// Reads collect_rewards (default 0), settlement (default 200) and times (default 0).
			// The fill is times divided by settlement; for example, 50 of 200 gives 0.25.
			var thresholds = JsonUtil.GetLong (ThemeSession.Instance.ThemeSpecialData, "collect_rewards", 0);
			var total = JsonUtil.GetInt (ThemeSession.Instance.ThemeSpecialData, "settlement", 200);
			var cur =  JsonUtil.GetInt (ThemeSession.Instance.ThemeSpecialData, "times",0);
			var Collect = TranformHelper.FindTransformWithName(collection_Bonus.transform,"Collect").GetComponent<Image>();
			Collect.fillAmount = (float)cur / total;
			var text = TranformHelper.FindTransformWithName (collection_Bonus.transform,"Text").GetComponent<Text>();
			text.text = GetCollectCoins(thresholds);
		}
		string GetCollectCoins(long rewards)
		{
			// Zero gives an empty label; otherwise the label is a dollar sign plus
			// Painter.FormatDigit's text.
			if (rewards == 0)
				return string.Empty;
			return "$" + Painter.FormatDigit(rewards);

		}
		public override void EnterFreeGame()
		{
			base.EnterFreeGame();
			HideCollectionBar ();
			Transform topJackpotPanel=TranformHelper.FindTransformWithName (transform, "topJackpotPanel");
			// The free-spin counter is placed like the respin countdown and first shows the full
			// FreeSpinLeft.
			GameObject go = SlotsResourcesLoader.GetGameObject (EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/freespin");
			freespinRemain = Instantiate (go, basePanel);
			freespinRemain.transform.localPosition = new Vector3 (0, 235f, 0)* DynamicAdaptation.GetPositionPercentage (freespinRemain.transform); 
			freespinRemain.transform.SetParent (TopView);
			freeSpinCount = TranformHelper.FindTransformWithName (freespinRemain.transform,"freespinLeft").GetComponent<Text>();
			freeSpinCount.text = ThemeSession.Instance.FreeSpinLeft().ToString();

		}
		protected override void RefreshFreeTimeText()
		{
			base.RefreshFreeTimeText ();
			if (freespinRemain != null) {
				// Shows one less than FreeSpinLeft; for example, 5 left reads 4.
				freeSpinCount.text =(ThemeSession.Instance.FreeSpinLeft () - 1).ToString ();
			}
		}

		IEnumerator RefreshCollectionBonus(GloriousLibertySpinResult spinResult)
		{
			// Stops when the result is null or holds no symbol with collectBonusSymbolId. The
			// meter and reward text then come from the result's Times and Collect_Rewards, while
			// settlement still comes from ThemeSpecialData.
			if (spinResult == null)
				yield break;


			var collectBonusSymbolId = 2;
			if (!spinResult.IsHaveItemInResult(collectBonusSymbolId))
				yield break;
				var thresholds = spinResult.Collect_Rewards;
			var total = JsonUtil.GetInt (ThemeSession.Instance.ThemeSpecialData, "settlement", 200);
				var cur = spinResult.Times;
			var collect = TranformHelper.FindTransformWithName (Collection_Bonus.transform,"Collect").GetComponent<Image>();
				collect.fillAmount = (float)cur / total;
			var text = TranformHelper.FindTransformWithName (Collection_Bonus.transform,"Text").GetComponent<Text>();
				text.text = GetCollectCoins (thresholds);
			var star = TranformHelper.FindTransformWithName(Collection_Bonus.transform,"star").GetComponent<Image>();
				List<Position> positions = spinResult.FindItemPositions (collectBonusSymbolId);
				SlotsSoundPlayer.Instance.Play("bonus_fly", star.gameObject);
				TopViewPort viewport = FindObjectOfType<TopViewPort> ();
				// Each matching reel symbol is copied under this transform and plays
				// bonus_settlement with a fly particle. It then flies along four control points:
				// its own position, a random point above it, a random point below and right of the
				// star, and the star.
				for (int i = 0; i < positions.Count; i++) {
					var p = positions [i];
					var from_Symbol = RotationController.Instance.GetItemImage (p);
					var to_Symbol = RotationController.Instance.CreateSymbol (from_Symbol);
					to_Symbol.Image.gameObject.transform.parent = transform;

					var to = star.transform.position;
					var spine = SymbolAnimationBuilder.BuildSpineAnimation (to_Symbol.Image, "bonus_settlement", true);
					spine.Play (1, 0, 1);
					GameObject go = SlotsResourcesLoader.GetGameObject (EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/particle/fly");
					ParticleSystem ptc = ParticleManager.AddParticle (go, to_Symbol.Image.transform);
					if (ptc != null) {
						ptc.Play ();
					}
					Vector3[] pathFly = new Vector3[]{ to_Symbol.Image.transform.position,
					to_Symbol.Image.transform.position+new Vector3(Random.Range(-100,20),Random.Range(30,100)),
					to+new Vector3(Random.Range(0,100),Random.Range(-50,-100)),
					to
					};

					// Only the flight started last triggers ShowCollectParticle when it ends.
					StartCoroutine (MoveBonus (to_Symbol.Image.gameObject, pathFly, ShowCollectParticle, i == positions.Count - 1));
				}
		}
		IEnumerator MoveBonus(GameObject go,Vector3[] pathFly,System.Action action, bool IsLast)
		{
			// At each path point the copy moves, rotates by -5 degrees about z and waits 0.01 s of
			// real time. With 30 points and a starting scale of 1, the first 4 steps grow by 0.02
			// each to 1.08. scale then holds 0.38, and the other 26 steps shrink by 0.019 each,
			// ending near 0.59.
			var path = Bezier.CreatPath (pathFly, 10);
			var original_scale = go.transform.localScale;
			var i = 0;
			float scale = 0.5f;
			while (i < path.Length) {
				if (i <= path.Length / 10) {
					go.transform.localScale += new Vector3 (1, 1, 1) * 0.2f / (path.Length / 3);
					scale = go.transform.localScale.x - 0.7f;
				} else {
					go.transform.localScale -= new Vector3 (1, 1, 1) * scale / (path.Length / 3*2);
				}
				go.transform.position = path [i];
				go.transform.Rotate (new Vector3(0f,0f,-5),Space.Self);
				i++;
				yield return new WaitForSecondsRealtime(0.01f);
			}
			Destroy (go);
			if (IsLast)
				action ();
		}
		void ShowCollectParticle()
		{
			// Marks the end of the flights on the collection star with the bonus_fly_end sound,
			// the bonus_collect animation and the collect particle.
			var childCollectChild = TranformHelper.FindTransformWithName(Collection_Bonus.transform,"Collect");
			var childStarChild = TranformHelper.FindTransformWithName(Collection_Bonus.transform,"star");
			SlotsSoundPlayer.Instance.Play("bonus_fly_end", childStarChild.gameObject);
			var spine = SymbolAnimationBuilder.BuildSpineAnimation (childStarChild.GetComponent<Image>(), "bonus_collect", true);
			spine.Play (1, 0, 1);
			GameObject go = SlotsResourcesLoader.GetGameObject (EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/particle/collect");
			ParticleSystem ps = ParticleManager.AddParticle (go, childStarChild);
		}
	}
}
