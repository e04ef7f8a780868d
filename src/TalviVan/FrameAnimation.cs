/*
 * Plays a list of sprites frame by frame on the Image of the same object, then removes either
 * itself or its GameObject. InitAnimationList must run before Play: it loads the frames and a
 * per-name scale factor, which otherwise stay an empty list and 0. Play runs PlayAnimation passes
 * one after another, and each pass picks the frame from elapsed wall-clock time. Stop runs at the
 * end or when called from outside. It sets isStoped, which the loops check, and can restore the
 * first sprite and the original scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    [RequireComponent(typeof(Image))]
    public class FrameAnimation : MonoBehaviour, ISymbolAnimation
    {
        private string Name;
        private Image ImageSource;

        private List<Sprite> SpriteFrames = new List<Sprite>();
        private Sprite InitSprite;
        /// <summary>
        /// A value of -1 means no frame has been shown yet, so the first computed index always
        /// differs from it and is applied.
        /// </summary>
        private int currentIndex = -1;
        private Coroutine animationCoroutine;

        private bool isStoped = false;
        private bool isRecover = true;

        public bool isNativeSize = true;
        public bool isOriginScale = true;

        private float scaleMuti;

        private Vector3 originScale;

        /// <summary>
        /// True destroys only this component at Stop, while false destroys the whole GameObject.
        /// </summary>
        private bool donnotDestroyGameObject = true;

        private void Awake()
        {
            ImageSource = GetComponent<Image>();
            InitSprite = ImageSource.sprite;
            originScale = ImageSource.transform.localScale;
        }

        /// <summary>
        /// 動畫播完後 是否恢復初始圖
        /// </summary>
        /// <param name="isRecover"></param>
        public void SetRecover(bool isRecover)
        {
            this.isRecover = isRecover;
        }

        public void SetDestroyGameObject(bool boolen)
        {
            donnotDestroyGameObject = boolen;
        }

        public void InitAnimationList(string name)
        {
            Name = name;
            List<Sprite> sprites = SlotsResourcesLoader.GetAnimation(name);
            InitAnimationList(sprites);
        }

        public void InitAnimationList(List<Sprite> sprites)
        {

            // 加載配置
            scaleMuti = null == SlotsResourcesLoader.ThemeResourcesLoader || null == Name ? 1.0f : SlotsResourcesLoader.ThemeResourcesLoader.GetAnimationConfig().GetScale(Name);

            SpriteFrames = sprites;
            // A null list falls back to a single frame that holds the Image's current sprite.
            if (SpriteFrames == null)
            {
                SpriteFrames = new List<Sprite> { ImageSource.sprite };
            }
        }

        public void Play()
        {
            Play(2f, 0, 1);
        }

        public void Play(float totalTime, float delayTime, int loops)
        {
            StartCoroutine(PlayAnimationLoops(totalTime, delayTime, loops));
        }

        public IEnumerator PlayAndWait(float totalTime, float delayTime, int loops)
        {
            yield return StartCoroutine(PlayAnimationLoops(totalTime, delayTime, loops));
        }

        private IEnumerator PlayAnimationLoops(float totalTime, float delayTime, int loops)
        {
            // int.MaxValue repeats until stopped, and short-circuiting then skips i++. Otherwise
            // that many passes run, so 3 gives three. Zero or less runs none and stops at once.
            bool bInfinite = loops == int.MaxValue;
            for (int i = 0; (bInfinite || i++ < loops) && !isStoped; )
            {
                animationCoroutine = StartCoroutine(PlayAnimation(totalTime, delayTime));
                yield return animationCoroutine;
            }
            Stop();
        }

        public void Stop()
        {
            if (this == null)
            {
                return;
            }
            isStoped = true;
            if ((animationCoroutine != null))
            {
                StopCoroutine(animationCoroutine);
            }
            if (isRecover)
            {
                currentIndex = -1;
                SetSprite(InitSprite);
            }
            if (isOriginScale)
            {
                ImageSource.transform.localScale = originScale;
            }
            if (donnotDestroyGameObject)
            {
                DestroyImmediate(this);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        private IEnumerator PlayAnimation(float totalTime, float delayTime)
        {
            // Elapsed time is counted in DateTime ticks, 10,000,000 per second, from before the
            // delay, so the delay counts toward totalTime.
            System.Int64 startTime = System.DateTime.Now.Ticks;
            yield return new WaitForSeconds(delayTime);
            var playTime = totalTime - delayTime;
            // For example, totalTime 2, delay 0 and 10 frames give 0.2 s per frame. The loop polls
            // every 0.02 s, so at 0.5 s elapsed the index is 2.
            var deltaTime = playTime / SpriteFrames.Count;
            var timePass_ns = System.DateTime.Now.Ticks - startTime;
            var timePass = timePass_ns / (double)1e7;
            while (totalTime > timePass && !isStoped)
            {
                yield return new WaitForSeconds(deltaTime / 10);
                timePass_ns = System.DateTime.Now.Ticks - startTime;
                timePass = timePass_ns / (double)1e7;
                var index = (int)(timePass / deltaTime);
                // The upper bound keeps the last frame on screen once elapsed time passes the
                // final slot, until the loop ends at totalTime.
                if (index != currentIndex && index < SpriteFrames.Count)
                {
                    currentIndex = index;
                    try
                    {
                        SetSprite(SpriteFrames[currentIndex]);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError("index:" + index + "  startTime:" + startTime + "  DateTime.Now.Ticks:" + System.DateTime.Now.Ticks + "  timePass_ns:" + timePass_ns + " timePass:" + timePass + e.ToString());
                    }
                }
            }
            if (isRecover)
            {
                currentIndex = -1;
                SetSprite(InitSprite);
            }
        }

        private void SetSprite(Sprite sprite)
        {
            ImageSource.overrideSprite = sprite;
            ImageSource.sprite = sprite;
            if (isNativeSize)
            {

                // SetNativeSize resizes the Image to the sprite's pixel size, so the local
                // position is saved beforehand and put back afterwards.
                Vector3 localPosition = ImageSource.GetComponent<Transform>().localPosition;
                ImageSource.SetNativeSize();
                ImageSource.transform.localPosition = localPosition; // reset the local position

            }
            if (isOriginScale)
            {
                // For example, an original scale of 1 and a configured factor of 1.5 give 1.5.
                ImageSource.transform.localScale = originScale * scaleMuti;
            }
        }

    }
}
