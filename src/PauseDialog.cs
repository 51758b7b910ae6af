/*
 * Pause dialog that freezes game time while open, fills its sliders from the current audio volumes
 * and applies slider changes to the audio controller and Prefs.
 */
namespace MIRINO
{
    using MIRINO.Localization;
    using UnityEngine;
    using UnityEngine.UI;

    public class PauseDialog : Dialog
    {
        public Slider musicSlider;
        public Slider soundSlider;

        public override void Show()
        {
            // A timeScale of 0 stops scaled time; Resume and BackHome set it back to 1 before
            // closing.
            Time.timeScale = 0;
            base.Show();
            if (musicSlider)
            {
                musicSlider.value = Singleton<AudioController>.Ins.musicVolume;
            }
            if (soundSlider)
            {
                soundSlider.value = Singleton<AudioController>.Ins.sfxVolume;
            }
        }

        /// <summary>
        /// Slider callback that updates the stored volume, the live music source and the saved
        /// preference together, so the change is heard at once and persists.
        /// </summary>
        public void OnMusicChange(float value)
        {
            Singleton<AudioController>.Ins.musicVolume = value;
            Singleton<AudioController>.Ins.musicAus.volume = value;
            Prefs.musicVol = value;
        }

        public void OnSoundChange(float value)
        {
            Singleton<AudioController>.Ins.sfxVolume = value;
            Singleton<AudioController>.Ins.sfxAus.volume = value;
            Prefs.soundVol = value;
        }

        public void Resume()
        {
            Time.timeScale = 1;
            Close();
        }

        public void BackHome()
        {
            Time.timeScale = 1;
            Close();
            CUtils.LoadScene(0, false);
        }
    }
}
