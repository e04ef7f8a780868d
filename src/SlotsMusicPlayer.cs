using TalviVan;
using UnityEngine;

/// <summary>
/// A theme's music, named in the theme's sound table; it follows the music setting and is turned
/// down while wins and features play.
/// </summary>
public class SlotsMusicPlayer : AudioHelper
{
    private const float QUIET_VOLUMN = 0.3f;

    public static SlotsMusicPlayer Instance { get; private set; }

    public static void Init(AudioSource audioSource)
    {
        Instance = new SlotsMusicPlayer();
        Instance.audio = audioSource;
    }

    protected override bool IsMusic()
    {
        return true;
    }

    public void PlayNormalBGM()
    {
        Play("normal_bgm");
    }

    public void PlayFreeBGM()
    {
        Play("free_bgm");
    }

    public void PlaySpecialBGM(string soundName)
    {
        Play(soundName);
    }

    /// <summary>
    /// Turns the music down under a win.
    /// </summary>
    public void SetMusicVolumn()
    {
        SetVolumn(QUIET_VOLUMN);
    }

    /// <summary>
    /// Turns the music down under the free-spin trigger.
    /// </summary>
    public void ChangeMusicVolumn()
    {
        SetVolumn(QUIET_VOLUMN);
    }

    public void ResumeMusicVolumn()
    {
        SetVolumn(1f);
    }
}
