using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// A theme's sound effects, named in the theme's (then the series' and the base's) sound
    /// table; they follow the sound setting. Reel sounds play on the reel's own object, so
    /// several columns can sound at once.
    /// </summary>
    public class SlotsSoundPlayer : AudioHelper
    {
        public static SlotsSoundPlayer Instance { get; private set; }

        public static void Init(AudioSource audioSource)
        {
            Instance = new SlotsSoundPlayer();
            Instance.audio = audioSource;
        }

        /// <summary>
        /// A symbol's landing sound, e.g. "scatter_2" or "bonus_land".
        /// </summary>
        public void PlayLandSound(string soundName, GameObject obj)
        {
            Play(soundName, obj);
        }

        /// <summary>
        /// A column's own stop sound "reel_stop_K" (K = column + 1) if the theme has one, else the
        /// common "reel_stop".
        /// </summary>
        public void PlayColumnStopSound(int column, GameObject obj)
        {
            Play(FirstFound("reel_stop_" + (column + 1), "reel_stop"), obj);
        }

        /// <summary>
        /// The reels speed up while they wait for a possible feature.
        /// </summary>
        public void Play2XSpeed(GameObject obj)
        {
            Play("speed_up", obj);
        }

        /// <summary>
        /// The tier's sound, named after the win type (e.g. "small_win_20", "big_win_150",
        /// "mega_win"), else the sound of its whole tier ("small_win", "big_win").
        /// </summary>
        public void PlayWinSound(WinType winType)
        {
            Play(FirstFound(winType.ToString().ToLower(), GetWinTier(winType)));
        }

        /// <summary>
        /// Ends the win sound with "win_end"; a theme without it just has the win sound stopped,
        /// as Play stops the source when the clip is missing.
        /// </summary>
        public void PlayWinSoundEnd()
        {
            Play("win_end");
        }

        /// <summary>
        /// "jackpot_grand" and the like, else the common "jackpot".
        /// </summary>
        public void PlayJackpotSound(JackpotType jackpotType)
        {
            Play(FirstFound("jackpot_" + jackpotType.ToString().ToLower(), "jackpot"));
        }

        public void PlayReTriggerSound()
        {
            Play("retrigger");
        }

        public void PlayFreespinDialogOpen()
        {
            Play("freespin_dialog_open");
        }

        public void PlayFreespinDialogClose()
        {
            Play("freespin_dialog_close");
        }

        public void PlayCollectDialogOpen()
        {
            Play("collect_dialog_open");
        }

        public void PlayCollectDialogClose()
        {
            Play("collect_dialog_close");
        }

        private static string GetWinTier(WinType winType)
        {
            if (winType >= WinType.HUGE_WIN)
            {
                return "huge_win";
            }
            if (winType >= WinType.MEGA_WIN)
            {
                return "mega_win";
            }
            if (winType >= WinType.BIG_WIN_80)
            {
                return "big_win";
            }
            return "small_win";
        }

        /// <summary>
        /// The specific sound if the loaded bundles have it, else the general one.
        /// </summary>
        private static string FirstFound(string specific, string general)
        {
            return SlotsResourcesLoader.GetSound(specific) != null ? specific : general;
        }
    }
}
