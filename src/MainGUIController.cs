/*
 * Sets up the home screen at startup: it restores or seeds saved audio and language settings,
 * shows the home GUI and map, and starts background music. It also switches between home and game
 * GUI, opens the achievement dialog and opens the store page to rate the game.
 */
using MIRINO;
using MIRINO.Localization;
using UnityEngine;

namespace MIRINO
{
	public class MainGUIController : Singleton<MainGUIController> {
		
		public GameObject HomeGUI;
		public GameObject GameGUI;
		public GameObject HomeMap;

		public override void Awake ()
		{
			base.MakeSingleton (false);
		}
		public override void Start()
		{
			base.Start ();
			LoadAndSaveGameSettings ();

			ShowHomeGUI (true);
			Singleton<AudioController>.Ins.PlayBackgroundMusic ();

		}

		void LoadAndSaveGameSettings ()
		{
			// On first run the audio controller's current volumes and the configured default
			// language are saved to Prefs. On later runs the saved volumes are pushed back into
			// the controller and both audio sources.
			if (Prefs.IsFirstTime) {
				//save default sound & music state
				Prefs.IsFirstTime = false;
				Prefs.soundVol = Singleton<AudioController>.Ins.sfxVolume;
				Prefs.musicVol = Singleton<AudioController>.Ins.musicVolume;
				Prefs.language = (int)Singleton<ConfigController>.Ins.config.defaultLanguage;
				MIRINO.Localization.LocalizeBase.SetCurrentLanguage ((SystemLanguage)Prefs.language);
			} else {
				Singleton<AudioController>.Ins.musicVolume = Prefs.musicVol;
				Singleton<AudioController>.Ins.sfxVolume = Prefs.soundVol;
				Singleton<AudioController>.Ins.sfxAus.volume = Prefs.soundVol;
				Singleton<AudioController>.Ins.musicAus.volume = Prefs.musicVol;
			}
		}

		/// <summary>
		/// The home GUI and map follow isShow and GameGUI gets the opposite, so exactly one of the
		/// two screens is active; any unassigned object is skipped.
		/// </summary>
		public void ShowHomeGUI (bool isShow)
		{
			if (HomeGUI) {
				HomeGUI.SetActive (isShow);
			}
			if (GameGUI) {
				GameGUI.SetActive (!isShow);
			}
			if (HomeMap) {
				HomeMap.SetActive (isShow);
			}
		}

		public void ShowAchievementDialog ()
		{
			Singleton<DialogController>.Ins.ShowDialog (DialogType.Achievement, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
		}

		public void RateGame(){
			Application.OpenURL (Singleton<ConfigController>.Ins.config.storeUrl);
			Prefs.isUserRated = true;
		}
	}

}
