/*
 * Controls this theme's base-game screen. On entry it removes the FeatureButton, Tripled and
 * Wild_Bonus objects the free screen may have left. When free spins trigger it opens a choice
 * panel for 20 or more spins and the standard trigger panel for fewer, after resetting the stored
 * free-spin type and super count to zero. Each result also gets the same column-2 three-wild check
 * and bonus animation as the free controller, and the next rotation start clears those images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.wayoffortune
{
    public class WayOfFortuneNormalUILogicController : NormalUILogicController
    {
        /// <summary>
        /// Choice panel opened when 20 or more free spins are won.
        /// </summary>
        private GameObject chooseFreeSpinPanel;
        /// <summary>
        /// Standard trigger panel for 1 to 19 free spins.
        /// </summary>
        private GameObject normalFreeSpinPanel;
        /// <summary>
        /// Wild ids 1 to 4; id N maps to wildName[N - 1].
        /// </summary>
        private List<int> wildID = new List<int>() { 1, 2, 3, 4 };
        private string[] wildName = new string[] { "smallx5", "smallx3", "smallx2", "smallwild" };
        private List<Item> itemList = new List<Item>();
        private const float BONUS_ANI_TIME = 1.5f;
        private Image bonus;
        private Image[] lightning = new Image[2];
        private Image[] wild = new Image[3];
        private Image[] firework = new Image[3];

        protected override void Init()
        {
            base.Init();

            // These names match those set by WayOfFortuneFeatureButton.Start, the free
            // controller's Init and StartWildBonus, so each object is removed here if found.
            Transform featureButton = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent, "FeatureButton");
            if (featureButton != null)
            {
                Destroy(featureButton.gameObject);
            }
            Transform tripled = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent, "Tripled");
            if (tripled != null)
            {
                Destroy(tripled.gameObject);
            }

            Transform wildBonus = TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform.parent, "Wild_Bonus");
            if (wildBonus != null)
            {
                Destroy(wildBonus.gameObject);
            }
        }

        protected override void ShowFreeTriggerPanel(SpinResult result)
        {
            // With 25 won this opens the choice panel, with 10 the standard panel, and with 0
            // neither, which leaves the spin button as it was.
            if (ThemeSession.Instance.FreeSpinCount() >= 20)
            {
                chooseFreeSpinPanel = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/choose_triger_free"), 
                    PlayBarUIController.Instance.basePanel.transform.parent);
                chooseFreeSpinPanel.transform.SetAsLastSibling();
                // IsFrist(true) marks the opening choice; the free controller passes false when
                // the feature button reopens it.
                chooseFreeSpinPanel.AddComponent<WayOfFortuneChooseFreeSpin>().IsFrist(true);
                // Both branches store type 0 and super count 0, so the free session starts
                // non-super unless a positive count is written later.
                SetFreeSpinType(false);
                SetSuperFreeSpinCount(0);
                // Spin button disabled while the panel is up.
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            }
            else if (ThemeSession.Instance.FreeSpinCount() > 0)
            {
                normalFreeSpinPanel = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/normal_trigger_free"), 
                    PlayBarUIController.Instance.basePanel.transform.parent);
                normalFreeSpinPanel.transform.SetAsLastSibling();
                // The trigger component type comes from the default SlotsClasses; with
                // WayOfFortuneSlotsClasses that is GoldenRhinoTriggerFreeSpin.
                normalFreeSpinPanel.AddComponent(SlotsClasses.GetDefault().GetTriggerFreeSpin());
                SetFreeSpinType(false);
                SetSuperFreeSpinCount(0);
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            }
        }

        private void SetSuperFreeSpinCount(int value)
        {
            // Same key that the free controller reads in GetSuperFreeSpinCount.
            PlayerPrefs.SetInt("WayOfFortuneSuperFreeSpinCount", value);
        }

        private void SetFreeSpinType(bool isfree)
        {
            // Stores true as 1 and false as 0; only false is passed in this class.
            int Value = 0;
            if (isfree)
                Value = 1;
            PlayerPrefs.SetInt("WayOfFortune_freespin_type", Value);
        }

        public override void OnSpinResult(SpinResult spinResult)
        {
            base.OnSpinResult(spinResult);
            // The three-wild check runs after the base handling.
            CheckWildBonus(spinResult);
            Debug.Log("Checked");
        }

        public override void OnRotationStart()
        {
            // Bonus images from the previous spin are cleared before the base rotation starts.
            DestroyBonus();
            base.OnRotationStart();
        }

        private void CheckWildBonus(SpinResult spinResult)
        {
            if (spinResult == null)
            {
                return;
            }
            Debug.Log("Start Check Wild Bonus");

            // WayOfFortuneRotationUnitHelper applies the same condition to this column to keep it
            // from speeding up.
            itemList = spinResult.GetItemList(2);
            Debug.Log("ItemID : " + itemList[0].symbol.ItemID);

            // E.g. ids 1,1,1 start the bonus with smallx5 wilds, and 4,4,4 with smallwild.
            if (itemList[0].symbol.ItemID == itemList[1].symbol.ItemID &&
                itemList[0].symbol.ItemID == itemList[2].symbol.ItemID &&
                wildID.Contains(itemList[0].symbol.ItemID))
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.STOP_DISABLE);
                StartCoroutine(StartWildBonus());
            }
        }

        private IEnumerator StartWildBonus()
        {
            Debug.Log("StartWildBonus");

            // The bonus appears at 0.25 s and the lightning at 0.75 s. The first wild comes at
            // 1.05 s and the others about 0.286 s apart, and the wilds go 1.5 s after the third.
            yield return new WaitForSecondsRealtime(0.25f);

            //ShowBonus
            bonus = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            bonus.gameObject.name = "Wild_Bonus";
            bonus.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/threewild/threewild_00");
            bonus.SetNativeSize();
            bonus.transform.localPosition = new Vector3(0, 0, 0);
            bonus.transform.SetAsLastSibling();
            FrameAnimation bonusAnimation = SymbolAnimationBuilder.BuildFrameAnimation(bonus, "threewild");
            bonusAnimation.SetRecover(false);
            // The image remains after the animation until DestroyBonus.
            bonusAnimation.Play(BONUS_ANI_TIME, 0, 1);
            yield return new WaitForSecondsRealtime(0.5f);

            //showLightning
            lightning[0] = InitLightningImage(new Vector3(-100, 0, 0));
            FrameAnimation lightning1Animation = SymbolAnimationBuilder.BuildFrameAnimation(lightning[0], "shandian");
            lightning1Animation.isNativeSize = false;
            lightning1Animation.SetRecover(true);
            lightning[1] = InitLightningImage(new Vector3(100, 0, 0));
            FrameAnimation lightning2Animation = SymbolAnimationBuilder.BuildFrameAnimation(lightning[1], "shandian");
            lightning2Animation.isNativeSize = false;
            lightning2Animation.SetRecover(true);

            // One thunder sound covers both lightnings, which start together.
            SlotsSoundPlayer.Instance.Play("thunder");
            lightning1Animation.Play(BONUS_ANI_TIME, 0, 1);
            lightning2Animation.Play(BONUS_ANI_TIME, 0, 1);

            // Lightnings are destroyed on their own timers, independent of this sequence.
            StartCoroutine(DestroyAnimation(lightning[0], BONUS_ANI_TIME));
            StartCoroutine(DestroyAnimation(lightning[1], BONUS_ANI_TIME));
            yield return new WaitForSecondsRealtime(0.3f);

            //showWild
            wild[0] = InitWildImage(new Vector3(0, 151, 0));
            InitFirework(0);
            FrameAnimation wild1Animation = SymbolAnimationBuilder.BuildFrameAnimation(wild[0], wildName[itemList[0].symbol.ItemID - 1]);
            wild1Animation.SetRecover(true);
            // 0.4 / 1.4 is about 0.286 s between wild placements.
            yield return new WaitForSecondsRealtime(0.4f / 1.4f);

            wild[1] = InitWildImage(new Vector3(0, 0, 0));
            InitFirework(1);
            FrameAnimation wild2Animation = SymbolAnimationBuilder.BuildFrameAnimation(wild[1], wildName[itemList[0].symbol.ItemID - 1]);
            wild2Animation.SetRecover(true);
            yield return new WaitForSecondsRealtime(0.4f / 1.4f);

            wild[2] = InitWildImage(new Vector3(0, -151, 0));
            InitFirework(2);
            FrameAnimation wild3Animation = SymbolAnimationBuilder.BuildFrameAnimation(wild[2], wildName[itemList[0].symbol.ItemID - 1]);
            wild3Animation.SetRecover(true);
            // All three wild animations start only once the last wild is in place.
            wild1Animation.Play(BONUS_ANI_TIME, 0, 1);
            wild2Animation.Play(BONUS_ANI_TIME, 0, 1);
            wild3Animation.Play(BONUS_ANI_TIME, 0, 1);
            yield return new WaitForSecondsRealtime(BONUS_ANI_TIME);

            DestroyWild();

            // Index 1 pushes the bonus behind later children of the base panel.
            if(bonus != null)
                bonus.transform.SetSiblingIndex(1);
        }

        private Image InitLightningImage(Vector3 vector3)
        {
            Image image = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/shandian/shandian_00");
            image.SetNativeSize();
            // Shown at 2.5 times native size and placed on top of everything added so far.
            image.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            image.transform.localPosition = vector3;
            image.transform.SetAsLastSibling();

            return image;
        }

        private Image InitWildImage(Vector3 vector3)
        {
            Image image = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/" + wildName[itemList[0].symbol.ItemID - 1] + "/" + wildName[itemList[0].symbol.ItemID - 1] + "_00");
            image.SetNativeSize();
            image.transform.localPosition = vector3;
            image.transform.SetAsLastSibling();
            // Two steps below last: with 8 children it moves from index 7 to 5, leaving the two
            // newest siblings above it.
            image.transform.SetSiblingIndex(image.transform.GetSiblingIndex() - 2);

            return image;
        }

        private void InitFirework(int index)
        {
            firework[index] = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            firework[index].overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/yanhua/yanhua_00");
            firework[index].SetNativeSize();
            // Copies the wild's position, so the matching wild must exist first.
            firework[index].transform.localPosition = wild[index].transform.localPosition;
            firework[index].transform.SetAsLastSibling();
            firework[index].transform.SetSiblingIndex(firework[index].transform.GetSiblingIndex() - 2);
            FrameAnimation fireworkAnimation = SymbolAnimationBuilder.BuildFrameAnimation(firework[index], "yanhua");
            fireworkAnimation.SetRecover(true);
            fireworkAnimation.Play(0.4f, 0, 1);

            // Destroyed once its 0.4 s animation ends.
            StartCoroutine(DestroyAnimation(firework[index], 0.4f));
        }

        private void DestroyWild()
        {
            // Nulls each destroyed slot so later calls skip it.
            for (int i = 0; i < 3; i++)
            {
                if (wild[i] != null)
                {
                    Destroy(wild[i].gameObject);
                    wild[i] = null;
                }
            }
        }

        IEnumerator DestroyAnimation(Image image, float delayTime)
        {
            // Real-time delay, unaffected by timeScale.
            yield return new WaitForSecondsRealtime(delayTime);
            Destroy(image.gameObject);
        }

        private void DestroyBonus()
        {
            // A bonus from the previous spin is removed even if its sequence is still running.
            if (bonus != null)
            {
                Destroy(bonus.gameObject);
                bonus = null;
            }
            DestroyWild();
        }
    }
}
