using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// The theme's jackpot bar: the labels named mini, minor, major and grand under the bar show
    /// the session's jackpot values. Themes override the refresh hooks for their own rules; meters
    /// that grow over time count with step and timer in RefreshJackpotBarByTime.
    /// </summary>
    public class JackPotUIController : MonoBehaviour
    {
        private static JackPotUIController instance;

        public Text mini_text, minor_text, major_text, grand_text;
        public AddWinCoins addMiniCoins, addMinorCoins, addMajorCoins, addGrandCoins;
        /// <summary>
        /// Seconds between two growth ticks of the time-driven meters.
        /// </summary>
        public float step = 0.5f;
        protected float timer;

        private bool valuesShown;

        /// <summary>
        /// The bar of the current scene; a new bar (one per normal or free scene) takes over.
        /// </summary>
        public static JackPotUIController GetInstance()
        {
            return instance;
        }

        protected virtual void Awake()
        {
            instance = this;
            InitJackpotText();
        }

        private void Update()
        {
            // After Home the session stays cleared: reading it here would make a new one and undo
            // the exit the scene's teardown relies on.
            if (ThemeSession.IsExit)
            {
                return;
            }
            // The values are first shown here, once every subclass has run its Awake and Start and
            // so has its own data ready.
            if (!valuesShown)
            {
                valuesShown = true;
                InitJackpotBarValue();
            }
            RefreshJackpotBarByTime();
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Finds the four labels by name under the bar and gives each its coin counter.
        /// </summary>
        protected virtual void InitJackpotText()
        {
            mini_text = FindLabel("mini", out addMiniCoins);
            minor_text = FindLabel("minor", out addMinorCoins);
            major_text = FindLabel("major", out addMajorCoins);
            grand_text = FindLabel("grand", out addGrandCoins);
        }

        private Text FindLabel(string name, out AddWinCoins coins)
        {
            coins = null;
            Transform label = TranformHelper.FindTransformWithName(transform, name);
            Text text = label == null ? null : label.GetComponent<Text>();
            if (text != null)
            {
                coins = text.GetComponent<AddWinCoins>();
                if (coins == null)
                {
                    coins = text.gameObject.AddComponent<AddWinCoins>();
                }
            }
            return text;
        }

        /// <summary>
        /// Shows the session's values: the theme's IJackpotInfo when it builds one, otherwise the
        /// mini..grand keys of the jackpot info; a value missing from both is left as shown.
        /// </summary>
        protected virtual void InitJackpotBarValue()
        {
            IJackpotInfo info = ThemeSession.Instance.GetJackpotInfo();
            if (info != null)
            {
                SetLabel(addMiniCoins, info.GetMiniValue());
                SetLabel(addMinorCoins, info.GetMinorValue());
                SetLabel(addMajorCoins, info.GetMajorValue());
                SetLabel(addGrandCoins, info.GetGrandValue());
                return;
            }
            LitJson.JsonData json = ThemeSession.Instance.Jackpotinfo;
            SetLabel(addMiniCoins, json, "mini");
            SetLabel(addMinorCoins, json, "minor");
            SetLabel(addMajorCoins, json, "major");
            SetLabel(addGrandCoins, json, "grand");
        }

        private static void SetLabel(AddWinCoins coins, LitJson.JsonData json, string key)
        {
            if (JsonUtil.Contains(json, key))
            {
                SetLabel(coins, JsonUtil.GetLong(json, key));
            }
        }

        private static void SetLabel(AddWinCoins coins, long value)
        {
            // A theme may leave out any of the labels.
            if (coins != null)
            {
                coins.SetLabelCoins(value);
            }
        }

        /// <summary>
        /// Called every frame. The shared bar holds the session's values; themes whose meters grow
        /// over time override this and count their ticks with step and timer.
        /// </summary>
        public virtual void RefreshJackpotBarByTime()
        {
        }

        /// <summary>
        /// The values depend on the bet, so they are shown again for the new one.
        /// </summary>
        public virtual void RefreshJackpotBarOnBetChange()
        {
            InitJackpotBarValue();
        }

        /// <summary>
        /// A spin that brings jackpot info has updated the session's, so the bar shows it; other
        /// spins leave the bar as it is.
        /// </summary>
        public virtual void RefreshJackpotBarOnSpinResult(SpinResult spinResult)
        {
            if (spinResult != null && spinResult.JackpotInfo != null && spinResult.JackpotInfo.Count > 0)
            {
                InitJackpotBarValue();
            }
        }

        /// <summary>
        /// After a jackpot is won the bar shows the values again, so the won meter drops back to
        /// its seed; themes then reset their own counters for that type.
        /// </summary>
        public virtual void ResetJackpot(JackpotType jackpotResult)
        {
            InitJackpotBarValue();
        }
    }
}
