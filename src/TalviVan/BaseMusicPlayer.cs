using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// The lobby's music, from the basegame bundle's sound table; it follows the music setting.
    /// </summary>
    public class BaseMusicPlayer : AudioHelper
    {
        public static BaseMusicPlayer Instance { get; private set; }

        public static void Init(AudioSource audioSource)
        {
            Instance = new BaseMusicPlayer();
            Instance.audio = audioSource;
        }

        protected override bool IsMusic()
        {
            return true;
        }

        public override AudioClip Play(string soundName)
        {
            AudioClip sound = BaseSoundPlayer.GetLobbySound(soundName);
            Play(sound);
            return sound;
        }

        public void PlayLobbyBGM()
        {
            Play("lobby_bgm");
        }
    }
}
