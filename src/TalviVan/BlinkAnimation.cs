/*
 * Blinks a UI object by fading it out and back in, then removes itself. Play starts an outer
 * coroutine that runs one blink pass per loop, in sequence. Each pass is two fade cycles timed in
 * unscaled real time. Stop ends both coroutines, fades the object back to full with zero duration
 * and destroys this component.
 */
using System.Collections;
using UnityEngine;

namespace TalviVan
{
    public class BlinkAnimation : MonoBehaviour, ISymbolAnimation
    {
        private Coroutine animationCoroutine;
        private Coroutine loopCoroutine;

        /// <summary>
        /// totalTime and delayTime are not used. Each cycle waits 0.4 s after fading to 0 and 0.9 s
        /// after fading to 1, so one pass takes 2.6 s of real time.
        /// </summary>
        private IEnumerator PlayAnimation(float totalTime, float delayTime)
        {
            
            for (int i = 0; i < 2; i++)
            {

                Painter.FadeTo(transform, 0f, 0.1f, true);
                yield return new WaitForSecondsRealtime(0.4f);

                Painter.FadeTo(transform, 1f, 0.1f, true);
                yield return new WaitForSecondsRealtime(0.9f);
                

            }
        }

        public void Play(float totalTime, float delayTime, int loops)
        {
            loopCoroutine = StartCoroutine(PlayAnimationLoops(totalTime, delayTime, loops));
        }

        public void Play()
        {
            Play(2f, 0, 1);
        }

        private IEnumerator PlayAnimationLoops(float totalTime, float delayTime, int loops)
        {
            // A loops value of 0 or less skips every pass and stops at once.
            for (int i = 0; i < loops; i++)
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
            try
            {
                if (loopCoroutine != null)
                {
                    StopCoroutine(loopCoroutine);
                }
                if ((animationCoroutine != null))
                {
                    StopCoroutine(animationCoroutine);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
            Painter.FadeTo(transform, 1f, 0, true);
            DestroyImmediate(this);
        }
    }
}
