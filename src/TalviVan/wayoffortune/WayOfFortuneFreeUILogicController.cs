/*
 * Drives this theme's free-spin screen. While 20 or more free spins remain it shows a feature
 * button, and when a positive super count is stored in PlayerPrefs it adds a Tripled overlay and
 * special music. Clicking the feature button sets showFeature, so the next finished result
 * animation opens a choice panel and sets chooseDestroyed. StartSpin then waits in WaitForDestroy
 * until SetDestory(false) clears that flag. OnRotationStart clears leftover bonus images and may
 * drop the button, and OnSpinResult checks column 2 for three matching wilds to play the bonus
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.wayoffortune
{
    public class WayOfFortuneFreeUILogicController : FreeUILogicController
    {
        /// <summary>
        /// Set by the feature button; while true, OnAniFinished opens the choice panel after a
        /// result animation.
        /// </summary>
        private bool showFeature;
        private GameObject featureButton;
        /// <summary>
        /// Handle of the WaitForDestroy coroutine, kept so it can be stopped by handle.
        /// </summary>
        private Coroutine startSpin;
        /// <summary>
        /// Set in Init from a positive stored count; while true, each rotation stop writes the
        /// remaining spins back to PlayerPrefs.
        /// </summary>
        private bool isSuper;
        public static Text boundPrizeWons;
        /// <summary>
        /// True while the choice panel opened by OnAniFinished is up; StartSpin holds the spin
        /// until SetDestory(false) clears it.
        /// </summary>
        private bool chooseDestroyed;

        /// <summary>
        /// Ids that count as wild for the bonus; id N picks wildName[N - 1], so 1 gives smallx5 and
        /// 4 gives smallwild.
        /// </summary>
        private List<int> wildID = new List<int>() { 1, 2, 3, 4 };
        private string[] wildName = new string[] { "smallx5", "smallx3", "smallx2", "smallwild" };
        /// <summary>
        /// Column 2 items from the latest result; the bonus coroutine reads the first entry's id
        /// after the check passes.
        /// </summary>
        private List<Item> itemList = new List<Item>();
        /// <summary>
        /// Seconds the bonus, lightning and wild animations play, and the wait before the wilds are
        /// removed.
        /// </summary>
        private const float BONUS_ANI_TIME = 1.5f;
        private Image bonus;
        private Image[] lightning = new Image[2];
        /// <summary>
        /// Three stacked wilds at y = 151, 0 and -151, cleared by DestroyWild.
        /// </summary>
        private Image[] wild = new Image[3];
        private Image[] firework = new Image[3];

        protected override void Init()
        {
            base.Init();

            // At 20 or more remaining spins the button is added beside the base panel;
            // OnAniFinished and SwitchFreeScene repeat this only when the field is null.
            if (ThemeSession.Instance.FreeSpinLeft() >= 20)
            {
                featureButton = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/featurebutton"), PlayBarUIController.Instance.basePanel.transform.parent);
                featureButton.AddComponent<WayOfFortuneFeatureButton>();
                featureButton.transform.localScale = DynamicAdaptation.GetScaleVector3(featureButton.transform);
            }
            // Any positive count stored under the shared key marks a super session.
            if (GetSuperFreeSpinCount() > 0)
            {
                Debug.Log("is Super Free");
                isSuper = true;
            }
            if (isSuper)
            {
                GameObject tripledObj = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/tripled"), PlayBarUIController.Instance.basePanel.transform.parent);
                // Named so the normal controller's Init can find and destroy it.
                tripledObj.name = "Tripled";
                tripledObj.transform.localScale = DynamicAdaptation.GetScaleVector3(tripledObj.transform);
                SlotsMusicPlayer.Instance.PlaySpecialBGM("sf_bgm");
            }

            // Removes any image named Wild_Bonus, as created by StartWildBonus, from under the
            // base panel.
            if (TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "Wild_Bonus") != null)
            {
                Destroy(TranformHelper.FindTransformWithName(PlayBarUIController.Instance.basePanel.transform, "Wild_Bonus").gameObject);
            }
        }

        public void ShowFeature(bool show)
        {
            this.showFeature = show;
        }

        protected override void StartSpin()
        {
            // Runs the base spin from a coroutine so it can wait for the choice panel to close.
            startSpin = StartCoroutine(WaitForDestroy());
        }

        private IEnumerator WaitForDestroy()
        {
            // With the panel still up the spin button is disabled, and the wait below holds the
            // spin until the flag is cleared.
            if (chooseDestroyed)
            {
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
            }

            // Resumes as soon as chooseDestroyed reads false, so with no panel up the spin is not
            // held.
            yield return new WaitUntil(() => { return !chooseDestroyed; });

            base.StartSpin();
            StopCoroutine(startSpin);
        }

        public void SetDestory(bool destoryed)
        {
            this.chooseDestroyed = destoryed;
        }

        public override void OnRotationStart()
        {
            // Wild bonus images from the previous spin are removed before the reels move.
            DestroyBonus();
            base.OnRotationStart();
            // Removal uses below 21 while creation uses 20 or more, so at exactly 20 left the
            // button is destroyed here and OnAniFinished may create it again.
            if (ThemeSession.Instance.FreeSpinLeft() < 21)
            {
                if (featureButton != null)
                {
                    Destroy(featureButton);
                    featureButton = null;
                }
            }
        }

        protected override void OnResultAnimationFinished(SpinResult result)
        {
            OnAniFinished(result);
        }

        private void OnAniFinished(SpinResult result)
        {
            // Restores the button after it was removed at rotation start, if 20 or more spins
            // still remain.
            if (ThemeSession.Instance.FreeSpinLeft() >= 20)
            {
                if (featureButton == null)
                {
                    featureButton = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/featurebutton"), PlayBarUIController.Instance.basePanel.transform.parent);
                    featureButton.AddComponent<WayOfFortuneFeatureButton>();
                    featureButton.transform.localScale = DynamicAdaptation.GetScaleVector3(featureButton.transform);
                }
            }

            //play
            if (showFeature)
            {
                // Opens the choice panel on top with IsFrist(false), and sets chooseDestroyed so
                // the next StartSpin waits for it.
                GameObject triger = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/choose_triger_free"),
                    PlayBarUIController.Instance.basePanel.transform.parent);
                triger.transform.SetAsLastSibling();
                triger.AddComponent<WayOfFortuneChooseFreeSpin>().IsFrist(false);
                chooseDestroyed = true;
            }
            base.OnResultAnimationFinished(result);
        }

        public override void SwitchFreeScene()
        {
            // Same creation as Init; the null guard keeps a second button from appearing.
            if (ThemeSession.Instance.FreeSpinLeft() >= 20)
            {
                if (featureButton == null)
                {
                    featureButton = Instantiate(SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/featurebutton"), PlayBarUIController.Instance.basePanel.transform.parent);
                    featureButton.AddComponent<WayOfFortuneFeatureButton>();
                    featureButton.transform.localScale = DynamicAdaptation.GetScaleVector3(featureButton.transform);
                }
            }

            base.SwitchFreeScene();
        }

        public override void OnRotationStoped(SpinResult spinResult)
        {
            base.OnRotationStoped(spinResult);

            if (isSuper)
            {
                // Writing the remaining count on each stop keeps the super state in PlayerPrefs,
                // which Init reads to restore it.
                SetSuperFreeSpinCount(ThemeSession.Instance.FreeSpinLeft());
            }
        }

        public int GetSuperFreeSpinCount()
        {
            // Returns 0 when the key is unset; the normal controller writes 0 here whenever free
            // spins trigger.
            return PlayerPrefs.GetInt("WayOfFortuneSuperFreeSpinCount", 0);
        }

        private void SetSuperFreeSpinCount(int value)
        {
            PlayerPrefs.SetInt("WayOfFortuneSuperFreeSpinCount", value);
        }

        public override void OnSpinResult(SpinResult spinResult)
        {
            base.OnSpinResult(spinResult);
            CheckWildBonus(spinResult);
            Debug.Log("Checked");
        }

        private void CheckWildBonus(SpinResult spinResult)
        {
            if (spinResult == null)
            {
                return;
            }
            Debug.Log("Start Check Wild Bonus");

            // Only the first three items of column 2 are compared.
            itemList = spinResult.GetItemList(2);
            Debug.Log("ItemID : " + itemList[0].symbol.ItemID);

            // The bonus fires only when all three share one id from 1 to 4; e.g. 3,3,3 starts it,
            // while 3,3,2 or 0,0,0 do not.
            if (itemList[0].symbol.ItemID == itemList[1].symbol.ItemID &&
                itemList[0].symbol.ItemID == itemList[2].symbol.ItemID &&
                wildID.Contains(itemList[0].symbol.ItemID))
            {
                // The stop button is disabled before the animation coroutine starts.
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.STOP_DISABLE);
                StartCoroutine(StartWildBonus());
            }
        }

        private IEnumerator StartWildBonus()
        {
            Debug.Log("StartWildBonus");

            // Timeline in real seconds: wait 0.25, add the bonus, wait 0.5, add two lightnings,
            // and wait 0.3. Then three wilds appear about 0.286 apart and play for 1.5, about 3.1
            // in all, and these waits ignore Time.timeScale.
            yield return new WaitForSecondsRealtime(0.25f);

            //ShowBonus
            bonus = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            // Named so either controller's Init can find and destroy it after a scene switch.
            bonus.gameObject.name = "Wild_Bonus";
            bonus.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/threewild/threewild_00");
            bonus.SetNativeSize();
            bonus.transform.localPosition = new Vector3(0, 0, 0);
            bonus.transform.SetAsLastSibling();
            FrameAnimation bonusAnimation = SymbolAnimationBuilder.BuildFrameAnimation(bonus, "threewild");
            // Unlike the other animations this uses SetRecover(false), and the image stays until
            // DestroyBonus.
            bonusAnimation.SetRecover(false);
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

            SlotsSoundPlayer.Instance.Play("thunder");
            lightning1Animation.Play(BONUS_ANI_TIME, 0, 1);
            lightning2Animation.Play(BONUS_ANI_TIME, 0, 1);

            StartCoroutine(DestroyAnimation(lightning[0], BONUS_ANI_TIME));
            StartCoroutine(DestroyAnimation(lightning[1], BONUS_ANI_TIME));
            yield return new WaitForSecondsRealtime(0.3f);

            //showWild
            wild[0] = InitWildImage(new Vector3(0, 151, 0));
            InitFirework(0);
            // For id 2 this selects the smallx3 animation.
            FrameAnimation wild1Animation = SymbolAnimationBuilder.BuildFrameAnimation(wild[0], wildName[itemList[0].symbol.ItemID - 1]);
            wild1Animation.SetRecover(true);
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
            wild1Animation.Play(BONUS_ANI_TIME, 0, 1);
            wild2Animation.Play(BONUS_ANI_TIME, 0, 1);
            wild3Animation.Play(BONUS_ANI_TIME, 0, 1);
            yield return new WaitForSecondsRealtime(BONUS_ANI_TIME);

            // Only the wilds are removed here; the bonus image stays.
            DestroyWild();

            // Index 1 places the bonus near the back of the base panel's children, so later
            // siblings draw over it. The check covers DestroyBonus having cleared it during the
            // sequence.
            if(bonus != null)
                bonus.transform.SetSiblingIndex(1);
        }

        private Image InitLightningImage(Vector3 vector3)
        {
            Image image = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/shandian/shandian_00");
            image.SetNativeSize();
            // Shown at 2.5 times the native sprite size.
            image.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            image.transform.localPosition = vector3;
            image.transform.SetAsLastSibling();

            return image;
        }

        private Image InitWildImage(Vector3 vector3)
        {
            Image image = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            // For id 4 the first frame path is theme/animation/smallwild/smallwild_00.
            image.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/" + wildName[itemList[0].symbol.ItemID - 1] + "/" + wildName[itemList[0].symbol.ItemID - 1] + "_00");
            image.SetNativeSize();
            image.transform.localPosition = vector3;
            image.transform.SetAsLastSibling();
            // Moved two steps below last, so the two newest siblings draw over it; e.g. with 10
            // children it goes from index 9 to 7.
            image.transform.SetSiblingIndex(image.transform.GetSiblingIndex() - 2);

            return image;
        }

        private void InitFirework(int index)
        {
            firework[index] = Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
            firework[index].overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/yanhua/yanhua_00");
            firework[index].SetNativeSize();
            // Copies wild[index]'s position, so that wild must exist before this call.
            firework[index].transform.localPosition = wild[index].transform.localPosition;
            firework[index].transform.SetAsLastSibling();
            firework[index].transform.SetSiblingIndex(firework[index].transform.GetSiblingIndex() - 2);
            FrameAnimation fireworkAnimation = SymbolAnimationBuilder.BuildFrameAnimation(firework[index], "yanhua");
            fireworkAnimation.SetRecover(true);
            fireworkAnimation.Play(0.4f, 0, 1);

            // Plays for 0.4 s and is destroyed after the same delay.
            StartCoroutine(DestroyAnimation(firework[index], 0.4f));
        }

        private void DestroyWild()
        {
            // Each slot is nulled after destruction, so a repeat call skips it.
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
            // The delay is real time, unaffected by timeScale.
            yield return new WaitForSecondsRealtime(delayTime);
            Destroy(image.gameObject);
        }

        private void DestroyBonus()
        {
            // Clears the bonus and any wilds still showing, even if a sequence is only partway
            // through.
            if (bonus != null)
            {
                Destroy(bonus.gameObject);
                bonus = null;
            }
            DestroyWild();
        }
    }
}
