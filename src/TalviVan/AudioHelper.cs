/*
 * Plays named or given audio clips either on the held AudioSource or on one found or added on a
 * target GameObject, gated by the music or sound switch from AudioCtrl. Subclasses pick the
 * channel by overriding IsMusic: music loops, sound plays once, and a switched-off channel stops
 * the held source instead of playing. Named clips come from SlotsResourcesLoader.GetSound. The
 * audio field is never assigned here, so a subclass must set it before any method that uses it
 * runs.
 */
using UnityEngine;

namespace TalviVan
{

    public abstract class AudioHelper
    {
        /// <summary>
        /// Used by every member without a GameObject argument; only Resume tolerates it being null.
        /// </summary>
        protected AudioSource audio;


        /// <summary>
        /// Defaults to the sound channel; returning true makes playback loop and follow the music
        /// switch instead.
        /// </summary>
        protected virtual bool IsMusic()
        {
            return false;
        }

        /// <summary>
        /// Returns the clip only when it was found and started; null means the name was unknown or
        /// the channel is off, and both stop the held source. The clip is assigned before the
        /// switch check, so a refused call still leaves it on the source, where Resume can later
        /// play it.
        /// </summary>
        public virtual AudioClip Play(string soundName)
        {
            AudioClip sound = SlotsResourcesLoader.GetSound(soundName);
            if (sound == null)
            {
                Stop();
                return null;
            }
            audio.clip = sound;
            Debug.Log("IsMusic():" + IsMusic() + "     soundName:" + soundName);
            if (IsMusic())
            {
                Debug.Log("AudioCtrl.GetInstance().GetMusicState():" + AudioCtrl.GetInstance().GetMusicState());
                if (!AudioCtrl.GetInstance().GetMusicState())
                {
                    Stop();
                    return null;
                }
                audio.loop = true;
            }
            else
            {
                if (!AudioCtrl.GetInstance().GetSoundState())
                {
                    Stop();
                    return null;
                }
                audio.loop = false;
            }
            audio.Play();
            return sound;
        }

        /// <summary>
        /// With isTest set, the clip is loaded from the Resources folder testsound/ under the same
        /// name and handed to the AudioClip overload, which stops the source if nothing was found.
        /// </summary>
        public virtual void Play(string soundName, bool isTest)
        {
            if (isTest)
            {
                AudioClip audioClip = Resources.Load<AudioClip>("testsound/" + soundName);
                Play(audioClip);
            }
            else
            {
                Play(soundName);
            }
        }

        /// <summary>
        /// Plays on obj's own AudioSource, adding one with playOnAwake off when missing so the clip
        /// doesn't start as soon as the component exists.
        /// </summary>
        public virtual void Play(string soundName, GameObject obj)
        {
            AudioSource audioSource = obj.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = obj.AddComponent<AudioSource>();
                audioSource.playOnAwake = false;
            }
            if (SlotsResourcesLoader.GetSound(soundName) == null)
            {
                Stop();
                Debug.LogError("Can not find ：" + soundName);
                return;
            }
            if (IsMusic())
            {
                if (!AudioCtrl.GetInstance().GetMusicState())
                {
                    Stop();
                    return;
                }
                audioSource.loop = true;
            }
            else
            {
                if (!AudioCtrl.GetInstance().GetSoundState())
                {
                    Stop();
                    return;
                }
                audioSource.loop = false;
            }
            // The clip is fetched again here; the earlier lookup only checked that it exists.
            audioSource.clip = SlotsResourcesLoader.GetSound(soundName);
            audioSource.Play();
            // Forces 2D playback at full volume on each call, overriding any earlier SetVolumn on
            // this source.
            audioSource.spatialBlend = 0.0f;
            audioSource.volume = 1.0f;
        }

        public virtual void Play(AudioClip sound, GameObject obj)
        {
            AudioSource audioSource = obj.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = obj.AddComponent<AudioSource>();
                audioSource.playOnAwake = false;
            }
            if (sound == null)
            {
                Stop();
                return;
            }
            if (IsMusic())
            {
                if (!AudioCtrl.GetInstance().GetMusicState())
                {
                    Stop();
                    return;
                }
                audioSource.loop = true;
            }
            else
            {
                if (!AudioCtrl.GetInstance().GetSoundState())
                {
                    Stop();
                    return;
                }
                audioSource.loop = false;
            }
            audioSource.clip = sound;
            audioSource.Play();
            audioSource.spatialBlend = 0.0f;
            audioSource.volume = 1.0f;
        }

        /// <summary>
        /// Like the GameObject overloads, this resets spatial blend and volume, which Play(string)
        /// leaves alone.
        /// </summary>
        public virtual void Play(AudioClip sound)
        {
            if (sound == null)
            {
                Stop();
                return;
            }
            if (IsMusic())
            {
                if (!AudioCtrl.GetInstance().GetMusicState())
                {
                    Stop();
                    return;
                }
                audio.loop = true;
            }
            else
            {
                if (!AudioCtrl.GetInstance().GetSoundState())
                {
                    Stop();
                    return;
                }
                audio.loop = false;
            }
            audio.clip = sound;
            audio.Play();
            audio.spatialBlend = 0.0f;
            audio.volume = 1.0f;
        }

        public virtual void Stop()
        {
            audio.Stop();
        }

        /// <summary>
        /// Does nothing when obj has no AudioSource; Unity's bool conversion of a missing component
        /// is false.
        /// </summary>
        public virtual void Stop(GameObject obj)
        {
            if (obj.GetComponent<AudioSource>())
            {
                obj.GetComponent<AudioSource>().Stop();
            }
        }

        public virtual void SetVolumn(float volumn)
        {
            audio.volume = volumn;
        }

        public virtual void SetVolumn(float volumn, GameObject obj)
        {
            if (obj.GetComponent<AudioSource>())
            {
                obj.GetComponent<AudioSource>().volume = volumn;
            }
        }

        public virtual void SetMute(bool isMute)
        {
            audio.mute = isMute;
        }

        public virtual void SetMute(bool isMute, GameObject obj)
        {
            if (obj.GetComponent<AudioSource>())
            {
                obj.GetComponent<AudioSource>().mute = isMute;
            }
        }

        /// <summary>
        /// Calls Play on the held source's current clip if its channel switch is on, otherwise
        /// stops it.
        /// </summary>
        public void Resume()
        {
            if (audio == null)
                return;
            if (IsMusic())
            {
                if (!AudioCtrl.GetInstance().GetMusicState())
                {
                    audio.Stop();
                    return;
                }
                else
                {
                    audio.Play();
                }
            }
            else 
            {
                if (!AudioCtrl.GetInstance().GetSoundState())
                {
                    audio.Stop();
                    return;
                }
                else
                {
                    audio.Play();
                }
            }
        }
    }
}
