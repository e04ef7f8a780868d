/*
 * Plays the lobby's named sound effects through one shared instance. Init creates that instance
 * around the given AudioSource. Each Play call looks the clip up in the basegame bundle loader at
 * the moment of the call, then hands it to the base class's Play.
 */
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// The lobby's and the shared dialogs' sound effects, named in the basegame bundle's sound table.
    /// </summary>
    public class BaseSoundPlayer : AudioHelper
    {
        public static BaseSoundPlayer Instance { get; private set; }

        public static void Init(AudioSource audioSource)
        {
            // Each call replaces the shared instance; until the first call Instance is null, so
            // the Play helpers cannot be reached through it.
            Instance = new BaseSoundPlayer();
            Instance.audio = audioSource;
        }

        /// <summary>
        /// The named sound of the basegame bundle; none before that bundle is loaded.
        /// </summary>
        public static AudioClip GetLobbySound(string soundName)
        {
            ResourcesLoader loader = LobbyResourcesLoader.GameBase;
            // The loader is read fresh on every call, so sounds start resolving once the basegame
            // bundle is loaded, with no second Init.
            return loader != null && loader.ContainsSounds(soundName) ? loader.GetSound(soundName) : null;
        }

        public override AudioClip Play(string soundName)
        {
            AudioClip sound = GetLobbySound(soundName);
            // A missing sound still reaches the base Play, as null.
            Play(sound);
            return sound;
        }

        public void PlayButtonClick() { Play("button_click"); }
        public void PlayPageClick() { Play("page_click"); }
        public void PlayDailogOpen() { Play("dialog_open"); }
        public void PlayDailogClose() { Play("dialog_close"); }
        public void PlayBuySucceed() { Play("buy_succeed"); }
        public void PlayDownLoadFinished() { Play("download_finished"); }
        public void PlayVipEnter() { Play("vip_enter"); }
        public void PlayThemeEnter() { Play("theme_enter"); }
        public void PlaySpinClick() { Play("spin_click"); }
        public void PlayFastStopClick() { Play("fast_stop_click"); }
        public void PlayAuto() { Play("auto"); }
        public void PlayBetChange() { Play("bet_change"); }
        public void PlayMaxBet() { Play("max_bet"); }
        public void PlayPayTableOpen() { Play("paytable_open"); }
        public void PlayPayTableClose() { Play("paytable_close"); }
        public void PlayDaliyBonusSpin() { Play("dailybonus_spin"); }
        public void PlayDaliyBonusShowNum() { Play("dailybonus_show_num"); }
        public void PlayDaliyBonusStamp() { Play("dailybonus_stamp"); }
        public void PlayDaliyBonusReward() { Play("dailybonus_reward"); }
    }
}
