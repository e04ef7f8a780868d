/*
 * Starts an endless coroutine that fades the Image's alpha to 0 and back to 1 by turns, each fade
 * taking 0.8 seconds and waited out before the next.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// Makes a jackpot star fade out and in, again and again.
    /// </summary>
    public class StarsTwinkle : MonoBehaviour
    {
        private const float FADE_TIME = 0.8f;

        public void FadeStar()
        {
            StartCoroutine(Twinkle());
        }

        private IEnumerator Twinkle()
        {
            Image star = GetComponent<Image>();
            bool shown = true;
            while (true)
            {
                // shown flips before each fade, so the first fade goes to 0.
                shown = !shown;
                star.CrossFadeAlpha(shown ? 1f : 0f, FADE_TIME, false);
                yield return new WaitForSeconds(FADE_TIME);
            }
        }
    }
}
