/*
 * Plays the game's clips through two sources: one-shot effects on sfxAus at sfxVolume, and looping
 * background music on musicAus at musicVolume. A missing source or clip makes the call do nothing.
 */
using UnityEngine;

namespace MIRINO
{
    public class AudioController : Singleton<AudioController>
    {
        public float sfxVolume = 1f;
        public float musicVolume = 1f;
        public AudioSource sfxAus;
        public AudioSource musicAus;

        public AudioClip win;
        public AudioClip lose;
        public AudioClip hitGround;
        public AudioClip upgradeSuccess;
        public AudioClip buySuccess;
        public AudioClip backgroundMusic;

        /// <summary>
        /// Plays once on the sound effects source at the sound volume.
        /// </summary>
        public void PlaySound(AudioClip clip)
        {
            if (sfxAus)
            {
                // The volume is set on every call, so a change to sfxVolume applies from the next
                // sound.
                sfxAus.volume = sfxVolume;
                PlaySound(clip, sfxAus);
            }
        }

        public void PlaySound(AudioClip clip, AudioSource source)
        {
            if (clip && source)
            {
                // PlayOneShot lets sounds overlap instead of replacing the source's assigned clip.
                source.PlayOneShot(clip);
            }
        }

        public void PlayBackgroundMusic()
        {
            if (musicAus)
            {
                musicAus.clip = backgroundMusic;
                musicAus.loop = true;
                musicAus.volume = musicVolume;
                musicAus.Play();
            }
        }
    }
}
