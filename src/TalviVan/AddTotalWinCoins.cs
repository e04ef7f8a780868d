/*
 * A dollar-formatted counter that is exposed as a static Instance while alive, which
 * BaseFeaturePlayer uses to count up wins. A value of 0 is shown as a blank label.
 */
using UnityEngine;

namespace TalviVan
{
    public class AddTotalWinCoins : AddWinCoinsWithDollar
    {
        public static AddTotalWinCoins Instance { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public override void ShowLabelCoins(long coins)
        {
            base.ShowLabelCoins(coins);

            if (coins == 0)
            {
                // GetLabelCoins reads a blank label back as 0, so clearing the text keeps later
                // counts consistent.
                _coinsLabel.text = string.Empty;
            }
        }
    }
}
