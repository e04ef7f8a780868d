using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// Intro of a free-spin popup, on the popup's panel (its child 0). Every part starts hidden
    /// and appears one step after another, as FadeInStatus orders them: the background "bg", the
    /// title "title" sliding down into place, the popup's figure (the "times" step: the spin
    /// count, the choices or the win), then its buttons, which take clicks only from then on.
    /// Parts are found by name from the popup; a missing part is skipped.
    /// </summary>
    public abstract class FreeSpinFadeIn : MonoBehaviour
    {
        private const float STEP_TIME = 0.3f;
        private const float PART_TIME = 0.3f;
        private const float TITLE_SLIDE = 100f;

        private FadeInStatus status = FadeInStatus.FadeInStop;
        private float stepTimer;
        private Transform background;
        private Transform title;
        private Vector3 titlePosition;
        private readonly Dictionary<Transform, Vector3> poppedScales = new Dictionary<Transform, Vector3>();
        /// <summary>
        /// The buttons held until the button step: those that took clicks when the intro began.
        /// </summary>
        protected readonly List<Button> buttons = new List<Button>();

        protected virtual void Start()
        {
            BackgroundInit();
            TitleInit();
            TimesInit();
            ButtonInit();
            status = FadeInStatus.FadeInBg;
            stepTimer = 0f;
            BackgroundFadeIn();
        }

        private void Update()
        {
            if (status == FadeInStatus.FadeInStop)
            {
                return;
            }
            stepTimer += Time.deltaTime;
            if (stepTimer < STEP_TIME)
            {
                return;
            }
            stepTimer = 0f;
            status++;
            switch (status)
            {
                case FadeInStatus.FadeInTitle:
                    TitleFadeIn();
                    break;
                case FadeInStatus.FadeInTimes:
                    TimesFadeIn();
                    break;
                case FadeInStatus.FadeInButton:
                    ButtonFadeIn();
                    break;
                default:
                    // The tweens are done by now; stopping them leaves every part exactly in place.
                    MoveStop();
                    ScaleStop();
                    break;
            }
        }

        #region parts

        /// <summary>
        /// The popup's figure: the spin count, the choices or the win.
        /// </summary>
        protected abstract void TimesInit();

        protected abstract void TimesFadeIn();

        /// <summary>
        /// The buttons to hold until the button step.
        /// </summary>
        protected abstract IEnumerable<Button> FindButtons();

        protected virtual void BackgroundInit()
        {
            background = FindPart("bg");
            // Only the background's own image: the other parts may lie inside it.
            if (background != null && background.GetComponent<Graphic>() != null)
            {
                Painter.FadeToSelf(background, 0f, 0f);
            }
        }

        protected virtual void BackgroundFadeIn()
        {
            if (background != null && background.GetComponent<Graphic>() != null)
            {
                Painter.FadeToSelf(background, 1f, PART_TIME);
            }
        }

        protected virtual void TitleInit()
        {
            title = HidePart("title");
            if (title != null)
            {
                titlePosition = title.localPosition;
            }
        }

        protected virtual void TitleFadeIn()
        {
            if (title == null)
            {
                return;
            }
            ShowPart(title);
            title.localPosition = titlePosition + Vector3.up * TITLE_SLIDE;
            iTween.MoveTo(title.gameObject, iTween.Hash("position", titlePosition, "islocal", true, "time", PART_TIME, "easetype", iTween.EaseType.easeOutBack));
        }

        protected virtual void ButtonInit()
        {
            foreach (Button button in FindButtons())
            {
                if (button != null && button.interactable)
                {
                    buttons.Add(button);
                    button.interactable = false;
                    HidePart(button.transform);
                }
            }
        }

        protected virtual void ButtonFadeIn()
        {
            foreach (Button button in buttons)
            {
                ShowPart(button.transform);
            }
            ReleaseButtons();
        }

        /// <summary>
        /// Puts the title at its place.
        /// </summary>
        protected virtual void MoveStop()
        {
            if (title != null)
            {
                iTween.Stop(title.gameObject);
                title.localPosition = titlePosition;
            }
        }

        /// <summary>
        /// Gives every popped part its full scale.
        /// </summary>
        protected virtual void ScaleStop()
        {
            foreach (KeyValuePair<Transform, Vector3> popped in poppedScales)
            {
                if (popped.Key != null)
                {
                    iTween.Stop(popped.Key.gameObject);
                    popped.Key.localScale = popped.Value;
                }
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// The popup this panel belongs to, where the popup's own scripts look the parts up.
        /// </summary>
        protected Transform PopupRoot
        {
            get { return transform.parent != null ? transform.parent : transform; }
        }

        protected Transform FindPart(string name)
        {
            return TranformHelper.FindTransformWithName(PopupRoot, name);
        }

        protected Transform HidePart(string name)
        {
            Transform part = FindPart(name);
            HidePart(part);
            return part;
        }

        protected static void HidePart(Transform part)
        {
            if (part != null)
            {
                Painter.FadeTo(part, 0f, 0f, true);
            }
        }

        protected static void ShowPart(Transform part)
        {
            if (part != null)
            {
                Painter.FadeIn(part, 1f, PART_TIME, true);
            }
        }

        /// <summary>
        /// Shows the part growing from nothing to its scale.
        /// </summary>
        protected void PopIn(Transform part)
        {
            if (part == null)
            {
                return;
            }
            ShowPart(part);
            if (!poppedScales.ContainsKey(part))
            {
                poppedScales.Add(part, part.localScale);
            }
            part.localScale = Vector3.zero;
            iTween.ScaleTo(part.gameObject, iTween.Hash("scale", poppedScales[part], "time", PART_TIME, "easetype", iTween.EaseType.easeOutBack));
        }

        protected void ReleaseButtons()
        {
            foreach (Button button in buttons)
            {
                if (button != null)
                {
                    button.interactable = true;
                }
            }
        }

        protected static IEnumerable<Button> ButtonsUnder(Transform part)
        {
            return part == null ? new Button[0] : part.GetComponentsInChildren<Button>();
        }

        #endregion
    }
}
