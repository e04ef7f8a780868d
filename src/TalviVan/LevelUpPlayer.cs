using System.Collections;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// The level-up badge on the top bar: it pops up with its sound while the level reward counts
    /// onto the balance label, then goes back to how it was. It runs beside the spin's animation
    /// chain, so it leaves the spin button and the win label alone.
    /// </summary>
    public class LevelUpPlayer : MonoBehaviour
    {
        private const float POPUP_TIME = 0.5f;
        private const float COUNT_TIME = 1.5f;
        private const float SHOW_TIME = 2.5f;

        private SpinResult spinResult;

        public void SetSpinResult(SpinResult spinResult)
        {
            this.spinResult = spinResult;
        }

        public IEnumerator Play()
        {
            bool wasActive = gameObject.activeSelf;
            Popup.PopupsToOriginScale(gameObject, POPUP_TIME, 0f);
            Painter.FadeIn(transform, 1f, POPUP_TIME);
            SlotsSoundPlayer.Instance.Play("level_up");
            // The balance already holds the reward; the label catches up with it here.
            if (spinResult != null && spinResult.level_coins > 0)
            {
                AddUserCoins.Instance.AddCoins(spinResult.level_coins, COUNT_TIME, POPUP_TIME);
            }
            yield return new WaitForSeconds(SHOW_TIME);
            gameObject.SetActive(wasActive);
            // Each level-up adds a new player.
            Destroy(this);
        }
    }
}
