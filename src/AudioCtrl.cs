/*
 * Process-wide singleton holding the sound and music on/off flags. ReadState loads them: sound is
 * forced on, and music comes from the "music_player" preference, defaulting to off. SetMusicState
 * saves the music flag and resumes the slots music player if one exists.
 */
using UnityEngine;

public class AudioCtrl{

    private static AudioCtrl _instance = new AudioCtrl();
    public AudioCtrl()
    {
    }
    public static AudioCtrl GetInstance()
    {
        return _instance;
    }

    private bool soundState;
    private bool musicState;

    /// <summary>
    /// Must run before the getters return stored values; until then both flags are false.
    /// </summary>
    public void ReadState()
    {
        soundState = true;
        musicState = bool.Parse(PlayerPrefs.GetString("music_player", "False"));
    }

    public void SetSoundState(bool isOn)
    {
        PlayerPrefs.SetString("sound_player", isOn.ToString());
       
    }

    public void SetMusicState(bool isOn)
    {
        musicState = isOn;
        PlayerPrefs.SetString("music_player", isOn.ToString());
        Debug.Log("SetMusicState:" + isOn);
        Debug.Log("SlotsMusicPlayer.Instance:" + SlotsMusicPlayer.Instance);
        if (SlotsMusicPlayer.Instance != null)
        {
            SlotsMusicPlayer.Instance.Resume();
        }
    }

    public bool GetSoundState()
    {
        return soundState;
    }

    public bool GetMusicState()
    {
        return musicState;
    }
}
