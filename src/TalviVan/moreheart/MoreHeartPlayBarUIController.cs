/*
 * Runs the respin feature on the play bar. Bonus symbols that land while respins remain are copied
 * onto a separate BonusView layer, where they stay fixed, and each copy goes into either a
 * total-bet list or a jackpot list. A counter widget shows how many respins are left:
 * CreatReMaining starts it at 3, each OnRotationStart during a respin lowers it, and ResetRespin
 * puts it back to 3. OnRotationStoped clears the set of newly fixed bonuses, and FixedBonus
 * refills it half a second later; the next rotation start plays a looping aura on those new ones.
 * EndRespin tears all of this down and restores the background music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.moreheart
{
    public class MoreHeartPlayBarUIController : PlayBarUIController
    {
        protected GameObject ReMaining;
        /// <summary>
        /// Holds the four indicator objects remaining_0 to remaining_3, where the index equals the
        /// respins left.
        /// </summary>
        protected List<GameObject> reMainingList;
        protected GameObject BonusView;
        /// <summary>
        /// Maps the bonuses fixed at the latest stop to their feature type. It is cleared on every
        /// stop and read at the next rotation start to play auras.
        /// </summary>
        protected Dictionary<ItemImage, string> NewFixedBonusList = new Dictionary<ItemImage, string>();
        protected Image bg_Red;
        protected GameObject Ptc_RespinFrame;

        /// <summary>
        /// Because this is an `as` cast, it returns null when the base singleton is a different
        /// controller type.
        /// </summary>
        public new static MoreHeartPlayBarUIController Instance
        {
            get { return PlayBarUIController.Instance as MoreHeartPlayBarUIController; }
        }

        public int _ReSpinLeft { get; protected set; }
        /// <summary>
        /// Set from Bonus_Count by CreatReMaining or directly by ResetBonusCount, and zeroed by
        /// EndRespin.
        /// </summary>
        public int pre_BonusCount { get; protected set; }
        /// <summary>
        /// Holds every fixed bonus copy, sorted after each fill. Each entry is also in exactly one
        /// of the two lists below, chosen by whether its type is "JACKPOT".
        /// </summary>
        public List<ItemImage> BonusList { get; protected set; }
        public List<ItemImage> BonusList_TOTALBET { get; protected set; }
        public List<ItemImage> BonusList_JACKPOT { get; protected set; }
        
        
        /// <summary>
        /// The lists are created here so they exist before any respin adds to them or settlement
        /// reads them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            BonusList = new List<ItemImage>();
            BonusList_TOTALBET = new List<ItemImage>();
            BonusList_JACKPOT = new List<ItemImage>();
        }

        /// <summary>
        /// Creates the layer only once. It takes the sibling index playPlane has at that moment and
        /// the size of view_1, and is then reused across respins.
        /// </summary>
        void CreatBonusView()
        {
            if (BonusView == null)
            {
                BonusView = Instantiate(SlotsPrefabs.Viewport, view_1.parent);
                BonusView.transform.SetSiblingIndex(TranformHelper.FindTransformWithName(basePanel, "playPlane").GetSiblingIndex());
                BonusView.GetComponent<RectTransform>().sizeDelta = view_1.GetComponent<RectTransform>().sizeDelta;
                BonusView.name = "BonusView";
            }
        }
        /// <summary>
        /// Destroys the fixed copies' images and empties all three lists, but keeps BonusView
        /// itself for the next respin.
        /// </summary>
        public virtual void EndRespin()
        {
            foreach (ItemImage item in BonusList)
            {
                if (item.Image!=null)
                {
                    Destroy(item.Image.gameObject);
                }
            }
            BonusList.Clear();
            BonusList_TOTALBET.Clear();
            BonusList_JACKPOT.Clear();
            _ReSpinLeft = 0;
            pre_BonusCount = 0;
            if (bg_Red != null)
            {
                // The red background fades for 0.5 s and is destroyed at 0.6 s, so the fade
                // finishes before removal.
                Painter.FadeOut(bg_Red.transform, 0.5f, true);
                Destroy(bg_Red.gameObject,0.6f);
            }
            Destroy(ReMaining);
            DestroyRespinFramePtc();
            if (!ThemeSession.Instance.IsFreeSpin())
            {
                SlotsMusicPlayer.Instance.PlayNormalBGM();
            }
            else
            {
                SlotsMusicPlayer.Instance.PlayFreeBGM();
            }
        }


        /// <summary>
        /// Requires the prefab to contain children named remaining_0 to remaining_3. Starting at 3
        /// also plays the reset particle through SetReMainingButton.
        /// </summary>
        public void CreatReMaining(MoreHeartSpinResult spinResult)
        {
            pre_BonusCount = spinResult.Bonus_Count;
            _ReSpinLeft =  3;     
            GameObject prefab = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/prefabs/respin_remaining");
            ReMaining = Instantiate(prefab, basePanel);
            ReMaining.transform.parent = TopView;
            // Sets a local offset of 225 units upward, scaled by the screen adaptation factor.
            ReMaining.transform.localPosition = new Vector3(0, 225, 0) * DynamicAdaptation.GetPositionPercentage(ReMaining.transform);
            ReMaining.name = "ReMaining";
            GameObject remaining_0 = TranformHelper.FindTransformWithName(ReMaining.transform, "remaining_0").gameObject;
            GameObject remaining_1 = TranformHelper.FindTransformWithName(ReMaining.transform, "remaining_1").gameObject;
            GameObject remaining_2 = TranformHelper.FindTransformWithName(ReMaining.transform, "remaining_2").gameObject;
            GameObject remaining_3 = TranformHelper.FindTransformWithName(ReMaining.transform, "remaining_3").gameObject;
            reMainingList = new List<GameObject>{remaining_0,remaining_1,remaining_2,remaining_3};
            SetReMainingButton(_ReSpinLeft);
        }

        public void SetBgRed(Image bg_red)
        {
            bg_Red = bg_red;
        }

        /// <summary>
        /// Activates only the child whose index equals the argument; for example, 2 shows
        /// remaining_2 and hides the other three. An index outside 0 to 3 hides them all. Index 3
        /// also plays the reset particle on the widget.
        /// </summary>
        void SetReMainingButton(int index)
        {
            if (index==3)
            {
                var respin_reset = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName() + "/particle/respin_reset");
                var ptc = ParticleManager.AddParticle(respin_reset, ReMaining.transform);
                ptc.transform.localPosition = new Vector3(0, 0, 0);
                ptc.Play();
            }
            for (int i=0;i<reMainingList.Count;i++)
            {
                if (i==index)
                {
                    reMainingList[i].SetActive(true);
                }
                else
                {
                    reMainingList[i].SetActive(false);
                }
            }
        }
        public virtual void ResetRespin()
        {
            _ReSpinLeft = 3;
            SlotsSoundPlayer.Instance.Play(@"respin_reset");
            SetReMainingButton(_ReSpinLeft);
        }

        public void ResetBonusCount(int count)
        {
            pre_BonusCount = count;
        }
        /// <summary>
        /// The aura for the previous stop's new bonuses plays before the counter drops, so a
        /// counter of 3 shows remaining_2 as the spin begins.
        /// </summary>
        public override void OnRotationStart()
        {
            base.OnRotationStart();
            RespinBonusAni();
            if (ThemeSession.Instance.IsInRespin())
            {
                _ReSpinLeft--;
                SetReMainingButton(_ReSpinLeft);
            }
            if (ThemeSession.Instance.HasReSpinLeft())
            {
                SlotsSoundPlayer.Instance.Play(@"respin_spin", TopView.gameObject) ;   
            }
        }
        /// <summary>
        /// Uses gold frames for JACKPOT and red frames otherwise. In free spin, column 2 uses the
        /// big variant, since that column's bonuses share one cell.
        /// </summary>
        protected virtual void RespinBonusAni()
        {
            foreach (ItemImage key in NewFixedBonusList.Keys)
            {                
                string frameName = NewFixedBonusList[key] == "JACKPOT" ? "gold_small_loop" : "red_small_loop";
                if (key.Column == 2 && ThemeSession.Instance.IsFreeSpin())
                {
                    frameName = NewFixedBonusList[key] == "JACKPOT" ? "gold_big_loop" : "red_big_loop";
                }
                ISymbolAnimation aura = SymbolAnimationBuilder.BuildSymbolAnimation(key.Image, frameName);
                aura.Play(1, 0, 10000);
            }
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            base.OnRotationStoped(spinResult);
            // During a respin, but not on the spin that triggered it, the AudioSource component is
            // removed from TopView.
            if (ThemeSession.Instance.IsInRespin() && !ThemeSession.Instance.IsHitRespin())
            {
                var audio = TopView.GetComponent<AudioSource>();
                Destroy(audio);
            }
            // Cleared before FixedBonus runs, so only this stop's additions get the aura at the
            // next start.
            NewFixedBonusList.Clear();
            if (ThemeSession.Instance.HasReSpinLeft())
            {
                StartCoroutine(FixedBonus(spinResult));
            }
        }
        /// <summary>
        /// Waits half a second, then makes a fixed copy for each bonus position not already in
        /// BonusList. Positions that are already fixed are skipped, so a cell is copied only once
        /// per respin.
        /// </summary>
        IEnumerator FixedBonus(SpinResult spinResult)
        {
            yield return new WaitForSeconds(0.5f);
            CreatBonusView();
            MoreHeartSpinResult moreHeartSpinResult = (MoreHeartSpinResult)spinResult;
            List<Position> bonusPositions = ItemImageToPosition(BonusList);
            foreach (BonusFeature item in moreHeartSpinResult.Bonus_Feature)
            {
                if (!bonusPositions.Contains(item.position))
                {
                    ItemImage orginal = RotationController.Instance.GetItemImage(item.position);
                    int id = orginal.Item.symbol.ItemID;
                    var newbonus = RotationController.Instance.CreateSymbol(orginal.Column, orginal.Row, id);
                    newbonus.Image.transform.SetParent(BonusView.transform);
                    // Moves child 1 if the original has more than one child, otherwise child 0,
                    // from the original onto the copy. Settlement later reads the coin Text and
                    // the jackpot image name from the copy.
                    int child = orginal.Image.transform.childCount > 1 ? 1 : 0;
                    orginal.Image.transform.GetChild(child).SetParent(newbonus.Image.transform);
                    BonusList.Add(newbonus);
                    if (item.type == "JACKPOT")
                    {
                        BonusList_JACKPOT.Add(newbonus);
                    }
                    else
                    {
                        BonusList_TOTALBET.Add(newbonus);
                    }
                    NewFixedBonusList.Add(newbonus, item.type);
                    StartCoroutine(BonusFixAni(orginal, newbonus, item.type));
                }
            }
            // Sorting by ItemImage.CompareTo sets the order in which settlement collects the
            // bonuses.
            BonusList.Sort((ItemImage x, ItemImage y) => { return (x).CompareTo(y); });

        }
        protected virtual int GetId(BonusFeature item)
        {
            // Returns 11 for JACKPOT and 2 for any other type.
            return item.type == "JACKPOT" ? 11: 2;
        }
        /// <summary>
        /// Keeps the copy hidden while the original plays a 0.5 s frame animation, then shows it.
        /// On the hit spin the animation is skipped and the copy appears at once.
        /// </summary>
        protected virtual IEnumerator BonusFixAni(ItemImage bonus,ItemImage newBonus, string type)
        {
           newBonus.Image.enabled = false;
           if(!ThemeSession.Instance.IsHitRespin()){
            ISymbolAnimation frameAnimation = SymbolAnimationBuilder.BuildSymbolAnimation(bonus);
            frameAnimation.Play(0.5f, 0, 1);
            yield return new WaitForSeconds(0.5f);
           }
           newBonus.Image.enabled = true;
        }

        List<Position> ItemImageToPosition(List<ItemImage> itemImages)
        {
            List<Position> positions = new List<Position>();
            foreach (var item in itemImages)
            {
                // Builds each Position in (column, row) order.
                positions.Add(new Position(item.Column,item.Row));
            }
            return positions;
        }
        public void ReSpinFramePtc() 
        {
            // Keeps the created particle in Ptc_RespinFrame so EndRespin can destroy it through
            // DestroyRespinFramePtc. It is placed at view_3's world position.
            var respin_Frame = SlotsResourcesLoader.GetGameObject(EvleRio.ThemeManager.GetInstance().GetThemeResourcesName()+ "__particle__respin_frame");
            var ptc = ParticleManager.AddParticle(respin_Frame, basePanel);
            ptc.Play();
            Ptc_RespinFrame = ptc.gameObject;
            Ptc_RespinFrame.transform.position = view_3.position;
        }
        public void DestroyRespinFramePtc() 
        {
            Destroy(Ptc_RespinFrame);
        }
    }
}
