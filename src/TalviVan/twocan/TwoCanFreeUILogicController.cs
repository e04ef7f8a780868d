/*
 * Drives this theme's free-spin result flow through a set of coroutines. When the reels stop, the
 * images are collected first: each image from FindItemImageList(1) that is not at a wild position
 * in the result. Each one in turn plays a fly-away animation, and a copy of it slides off to the
 * left. A separate coroutine then pairs each of those images by index with a wild cell and slides
 * copies of both back in from the right. It plays the reverse animation and sets the wild cell's
 * sprite to symbol_01. Only after the last pair does base.OnRotationStoped run. When the result
 * animation ends and FreeSpinCount > 0, a retrigger panel is shown for 2.5 seconds before the base
 * handler runs.
 */
using LitJson;
using EvviRex;
using EvleRio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.twocan {
    public class TwoCanFreeUILogicController : FreeUILogicController{
        /// <summary>
        /// Per-frame speeds are derived from this duration, so each slide reaches its target as the
        /// timer reaches it.
        /// </summary>
        private const float FLY_TIME = 1f; // Wild飞走(时间相关)
        /// <summary>
        /// Used both as the frame animation length in CreatWildAni and as the real-time wait after
        /// starting it, so each wait covers one play of the animation.
        /// </summary>
        private const float WILD_ANIMATION_TIME = 1.5f; // Wild自转
        /// <summary>
        /// Local x that flying copies slide out to (negative) and enter from (positive), relative
        /// to the base panel that CreatFlyImage parents them to.
        /// </summary>
        private const float OFFSET_X = 1200f;
        /// <summary>
        /// If starting the coroutine throws, the base handler is called directly so the result flow
        /// still completes; otherwise CheckRetrigger calls it itself after any panel delay.
        /// </summary>
        protected override void OnResultAnimationFinished(SpinResult result)
        {

            try
            {
                StartCoroutine(CheckRetrigger(result));
            }catch(Exception e)
            {
                Debug.LogException(e);
                base.OnResultAnimationFinished(result);
            }
        }
        /// <summary>
        /// With FreeSpinCount of 0 this skips straight to the base handler without yielding; with a
        /// positive count the base handler waits until the panel delay has passed.
        /// </summary>
        IEnumerator CheckRetrigger(SpinResult result)
        {
            if (result.FreeSpinCount > 0)
            {
                GameObject extraFreeSpinPanel = null;
                try
                {
                    // The panel goes under the base panel's parent rather than inside the base
                    // panel, and SetAsLastSibling puts it after its siblings so it draws over
                    // them.
                    extraFreeSpinPanel = GameObject.Instantiate(
                        SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/prefabs/extra_trigger_free"),
                        PlayBarUIController.Instance.basePanel.transform.parent
                    );
                    extraFreeSpinPanel.transform.SetAsLastSibling();
                    extraFreeSpinPanel.AddComponent<TwoCanExtraTriggerFreeSpin>().SetSpinResult(result);
                    // The spin button stays disabled while the panel is up and is re-enabled below
                    // whenever FreeSpinCount > 0, even if building the panel threw.
                    BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_DISABLE);
                }catch(Exception e)
                {
                    // A partly built panel is destroyed and the error logged, and the flow
                    // continues on to re-enable spinning and call the base handler.
                    Debug.LogError(e);
                    if (extraFreeSpinPanel != null)
                    {
                        GameObject.Destroy(extraFreeSpinPanel);
                    }
                }
                if (extraFreeSpinPanel != null)
                {
                    // The wait is real time, so Time.timeScale does not stretch it; it applies
                    // only while extraFreeSpinPanel holds an object.
                    yield return new WaitForSecondsRealtime(2.5f);
                }
                BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            }
            base.OnResultAnimationFinished(result);
        }
        /// <summary>
        /// The base handler is deferred to the end of CreatFlyBackAnimation and is called here only
        /// if starting the coroutine throws.
        /// </summary>
        public override void OnRotationStoped(SpinResult spinResult)
        {
            try
            {

                StartCoroutine(RotationStoped(spinResult));
            }catch(Exception e)
            {
                Debug.LogError(e);
                base.OnRotationStoped(spinResult);
            }
        }
        /// <summary>
        /// If wild_positions is empty, objs stays empty, so nothing flies and the fly-back
        /// coroutine reaches the base handler without animating.
        /// </summary>
        IEnumerator RotationStoped(SpinResult result)
        {
            // The cast needs the result to be a TwoCanSpinResult, the type
            // TwoCanSlotsClasses.GetSpinResult returns for this theme.
            TwoCanSpinResult twoCanSpinResult = (TwoCanSpinResult)result;
            List<GameObject> objs = new List<GameObject>();
            if (twoCanSpinResult.wild_positions.Count > 0)
            {
                
                List<ItemImage> imageList = RotationController.Instance.FindItemImageList(1);
                foreach (ItemImage itemImage in imageList)
                {
                    bool flag = true;
                    for (int i=0; i<twoCanSpinResult.wild_positions.Count; i++)
                    {
                        // A cell matches only when both Column and Row are equal; e.g. an image at
                        // column 2, row 1 is left out if wild_positions holds Column 2, Row 1.
                        if(itemImage.Column == twoCanSpinResult.wild_positions[i].Column&&itemImage.Row == twoCanSpinResult.wild_positions[i].Row)
                        {
                            flag = false; break;
                        }
                    }
                    if (flag)
                    {
                        objs.Add(itemImage.Image.gameObject);
                    }
                }
            }
            // This wait ends when the fly-away chain ends; the fly-back coroutine it starts is not
            // awaited.
            yield return StartCoroutine(CreatFlyAwayAnimation(result, objs));
        }
        /// <summary>
        /// Images are animated strictly one after another, so for 3 images this phase takes about 3
        /// × (1.5 + 1) = 7.5 seconds.
        /// </summary>
        IEnumerator CreatFlyAwayAnimation(SpinResult result, List<GameObject> objs)
        {
            foreach (GameObject obj in objs)
            {
                CreatWildAni(obj, false);
                yield return new WaitForSecondsRealtime(WILD_ANIMATION_TIME);
                Image flyImage = CreatFlyImage(obj);
                CreatFlyAni(flyImage.gameObject);
                // Only x changes: the copy keeps its y and z and heads for -OFFSET_X.
                Vector3 targetPos = new Vector3(-OFFSET_X, flyImage.transform.localPosition.y, flyImage.transform.localPosition.z);
                // Speed is distance over FLY_TIME, so the copy arrives as the timer reaches
                // FLY_TIME; e.g. a start at x = 300 gives (300 + 1200) / 1 = 1500 units per
                // second. MoveTowards never passes its target, so a long last frame stops at
                // -1200.
                float speed = (flyImage.transform.localPosition.x - -OFFSET_X) / FLY_TIME;
                bool animationEnd = false;
                float timer = 0;
                while (!animationEnd)
                {
                    flyImage.transform.localPosition = Vector3.MoveTowards(flyImage.transform.localPosition, targetPos, speed * Time.deltaTime);
                    timer += Time.deltaTime;
                    if (timer >= FLY_TIME)
                    {
                        animationEnd = true;
                    }
                    yield return null;
                }
                // Only the copy is destroyed; the reel image stays in objs so the fly-back step
                // can pair it with a wild cell.
                GameObject.Destroy(flyImage.gameObject);
            }
            // Started rather than yielded, so this coroutine and the wait in RotationStoped finish
            // while the fly-back is still running.
            StartCoroutine(CreatFlyBackAnimation(result, objs));//飞回来
        }
        /// <summary>
        /// Pairs objs[i] with the image at wild_positions[i]; extraWilds is filled in
        /// wild_positions order, so index i links a source image to its target cell.
        /// </summary>
        IEnumerator CreatFlyBackAnimation(SpinResult result, List<GameObject> objs)
        {
            TwoCanSpinResult twoCanSpinResult = (TwoCanSpinResult)result;
            List<ItemImage> extraWilds = new List<ItemImage>();
            try
            {
                // If a lookup throws, extraWilds keeps only the images found before it and the
                // error is logged.
                for (int i = 0; i < twoCanSpinResult.wild_positions.Count; i++)
                {
                    extraWilds.Add(RotationController.Instance.GetItemImage(twoCanSpinResult.wild_positions[i].Column, 
                    twoCanSpinResult.wild_positions[i].Row));
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogError("计算新增Wild出错");
            }
            
            
            for(int i=0; i<objs.Count; ++i)
            {
                Image extraFlyImage = CreatFlyImage(extraWilds[i].Image.gameObject);
                Image flyImage = CreatFlyImage(objs[i]);
                CreatFlyAni(extraFlyImage.gameObject);
                CreatFlyAni(flyImage.gameObject);
                // Each copy's current spot, taken from its source image, becomes its target, and
                // then the copy is moved out to x = OFFSET_X so it slides in from there; e.g. a
                // target x of 300 gives (1200 - 300) / 1 = 900 units per second.
                Vector3 targetPos = flyImage.transform.localPosition;
                float speed = (OFFSET_X - flyImage.transform.localPosition.x) / FLY_TIME;
                flyImage.transform.localPosition = new Vector3(OFFSET_X, flyImage.transform.localPosition.y, flyImage.transform.localPosition.z);
                bool animationEnd = false;
                float timer = 0;
                Vector3 extraTargetPos = extraFlyImage.transform.localPosition;
                float extraSpeed = (OFFSET_X - extraFlyImage.transform.localPosition.x) / FLY_TIME;
                extraFlyImage.transform.localPosition = new Vector3(OFFSET_X, extraFlyImage.transform.localPosition.y, extraFlyImage.transform.localPosition.z);
                // Both copies move in the same frames and share one timer, each at its own speed,
                // so they land together after FLY_TIME.
                while (!animationEnd)
                {
                    flyImage.transform.localPosition = Vector3.MoveTowards(flyImage.transform.localPosition, targetPos, speed * Time.deltaTime);
                    extraFlyImage.transform.localPosition = Vector3.MoveTowards(extraFlyImage.transform.localPosition, extraTargetPos, extraSpeed * Time.deltaTime);
                    timer += Time.deltaTime;
                    if (timer >= FLY_TIME)
                    {
                        animationEnd = true;
                    }
                    yield return null;
                }
                GameObject.Destroy(extraFlyImage.gameObject);
                GameObject.Destroy(flyImage.gameObject);
                // Once the copies are gone, the reverse animation plays on the wild cell and on
                // the source image, and the wait lets it run before the cell's sprite changes.
                CreatWildAni(extraWilds[i].Image.gameObject, true);
                CreatWildAni(objs[i], true);
                yield return new WaitForSecondsRealtime(WILD_ANIMATION_TIME);
                // The wild cell ends on symbol_01, replacing the original symbol sprite that
                // TwoCanRotationUnit showed there.
                ReplaceItem(extraWilds[i]);
            }
            // Runs once, after the last pair, so the base stop handling waits for all fly-away and
            // fly-back animations.
            base.OnRotationStoped(result);
        }
        /// <summary>
        /// Adds a new FrameAnimation to the copy and starts the wild_fly sequence; if this throws,
        /// the error is logged and the copy still moves, only without frames.
        /// </summary>
        private void CreatFlyAni(GameObject obj) //添加飞行动画
        {
            try
            {
                FrameAnimation frameAnimation = obj.AddComponent<FrameAnimation>();
                frameAnimation.SetRecover(false);
                frameAnimation.InitAnimationList("wild_fly");
                frameAnimation.Play(1f, 0f, 1);
            }catch(Exception e)
            {
                Debug.LogError(e);
                Debug.LogError("创建飞行动画出错");
            }
        }
        //从传入的对象位置创建飞行图片, 由于父级不一样本来它的局部position是不匹配了，所以飞行物体统一创建在自身画面上;
        private Image CreatFlyImage(GameObject obj)
        {
            try
            {
                // The copy is built from SlotsPrefabs.image under the base panel, starts on frame
                // wild_fly_00 at native size, and takes the source's world position; null is
                // returned if any step throws.
                Image flyImage = GameObject.Instantiate(SlotsPrefabs.image, PlayBarUIController.Instance.basePanel.transform);
                flyImage.overrideSprite = SlotsResourcesLoader.GetSprite(ThemeListBtnManager.theme.GetResourceName().ToLower() + "/animation/wild_fly/wild_fly_00");
                flyImage.SetNativeSize();
                flyImage.transform.position = obj.transform.position;
                return flyImage;
            }catch(Exception e)
            {
                Debug.LogError(e);
                Debug.LogError("创建飞行图片出错");
                return null;
            }
        }
        /// <summary>
        /// Adds a FrameAnimation and plays wild_flyaway, or wild_flyaway_reverse when isReverse is
        /// true, with WILD_ANIMATION_TIME as its first Play argument.
        /// </summary>
        private void CreatWildAni(GameObject obj, bool isReverse)
        {
            try
            {

                FrameAnimation frameAnimation = obj.AddComponent<FrameAnimation>();
                frameAnimation.SetRecover(false);
                if (isReverse)
                {
                    frameAnimation.InitAnimationList("wild_flyaway_reverse");
                }
                else
                {
                    frameAnimation.InitAnimationList("wild_flyaway");
                }
                frameAnimation.Play(WILD_ANIMATION_TIME, 0f, 1);
            }catch(Exception e)
            {
                Debug.LogError(e);
                Debug.LogError("创建飞回后Wild动画出错");
            }
        }
        //替换ItemImage的图片
        private void ReplaceItem(ItemImage itemImage)
        {
            try
            {
                // Sets overrideSprite, which Unity draws in place of the Image's own sprite,
                // leaving the sprite field unchanged.
                itemImage.Image.overrideSprite = SlotsResourcesLoader.GetSprite(
                    ThemeListBtnManager.theme.GetResourceName().ToLower() + "/symbol/symbol_01");
            }catch(Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
