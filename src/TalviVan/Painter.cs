/*
 * Static helpers for fading uGUI Graphic alphas with CrossFadeAlpha, on one transform or on every
 * Graphic beneath a parent, plus FormatDigit for short coin amounts. A zero-duration
 * CrossFadeAlpha is used to snap an alpha before starting a timed fade. The fades pass
 * ignoreTimeScale false, so they run on scaled time. FormatDigit gets its suffix and divisor from
 * ConvertUnit, which decides by digit count.
 */
using UnityEngine;
using UnityEngine.UI;
using EvleRio;


namespace TalviVan{
	public class Painter{
		public static void FadeInSelf(Transform transform, float targetAlpha, float time) {
			// Snaps to transparent first so the fade always starts from zero, whatever the current
			// alpha.
			FadeToSelf(transform, 0, 0);
			FadeToSelf(transform, targetAlpha, time);
		}

		public static void FadeOutSelf(Transform transform, float time) {
			FadeToSelf(transform, 0, time);
		}

        public static void FadeToSelf(Transform transform, float targetAlpha, float time) {
            var graphic = transform.GetComponent<Graphic>();
            graphic.CrossFadeAlpha(targetAlpha, time, false);
        }

		public static void FadeFromSelf(Transform transform, float targetAlpha, float time) {
			var graphic = transform.GetComponent<Graphic>();
			// The current alpha is read before the snap so the fade can return to it.
			var raw_alpha = graphic.GetComponent<CanvasRenderer>().GetAlpha();

            graphic.CrossFadeAlpha(targetAlpha, 0, false);
            graphic.CrossFadeAlpha(raw_alpha, time, false);
        }

        public static void FadeIn(Transform parent, float targetAlpha, float time, bool includeInactive = false) {
            FadeTo(parent, 0, 0, includeInactive);
            FadeTo(parent, targetAlpha, time, includeInactive);
        }

        public static void FadeOut(Transform parent, float time, bool includeInactive = false) {
            FadeTo(parent, 0, time, includeInactive);
        }

        public static void FadeTo(Transform parent, float targetAlpha, float time, bool includeInactive) {
            // GetComponentsInChildren also includes the parent's own Graphic. Inactive children
            // are included only when asked.
            var graphics = parent.GetComponentsInChildren<Graphic>(includeInactive);
        
            foreach (var graphic in graphics) {
                graphic.CrossFadeAlpha(targetAlpha, time, false);
            }
        }

        public static void FadeFrom(Transform parent, float targetAlpha, float time, bool includeInactive = false) {
            var graphics = parent.GetComponentsInChildren<Graphic>(includeInactive);

            foreach (var graphic in graphics) {
				var raw_alpha = graphic.GetComponent<CanvasRenderer>().GetAlpha();

                graphic.CrossFadeAlpha(targetAlpha, 0, false);
                graphic.CrossFadeAlpha(raw_alpha, time, false);

            }
        }

        public static string FormatDigit(long value)
        {
            // Zero produces an empty string, not "0".
            if (value == 0)
            {
                return string.Empty;
            }
            long unit_value = 0;
            string unit = string.Empty;
            ConvertUnit(value, ref unit, ref unit_value);
            string nv;
            // Exact multiples drop the decimals: 2000 gives "2K". 1500000 gives "1.5M", and
            // 1234567 gives "1.235M" because "#.###" rounds to three places.
            if (value % unit_value == 0)
            {
                nv = (value / unit_value).ToString();
            }else{
                nv = string.Format("{0:#.###}",((double)value / unit_value));
            }
            nv = nv + unit;
            return nv;
        }

        private static void ConvertUnit(long value, ref string unit, ref long unit_value)
        {
            // Counts the characters of the number, so a minus sign counts as a digit: -1500 has
            // five characters and is formatted as "-1.5K".
            int length = value.ToString().Length;
            if (length >= 10)
            {
                unit = "B";
                unit_value = 1000000000;
            }
            else if (length >= 7)
            {
                unit = "M";
                unit_value = 1000000;
            }
            else if (length >= 4)
            {
                unit = "K";
                unit_value = 1000;
            }
            else
            {
                unit = string.Empty;
                unit_value = 1;
            }
        }
    }
}
