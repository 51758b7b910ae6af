/*
 * Static wrappers that read and write persisted settings and progress through CPlayerPrefs under
 * fixed string keys. Volumes, language, coins, records, player id, per-player data and shop unlock
 * flags each get a property or method, and reads fall back to a default when the key is absent.
 */
namespace MIRINO
{
    using MIRINO.Localization;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public static class Prefs
    {
        public static bool IsFirstTime
        {
            get { return CPlayerPrefs.GetBool("is_first_time_in_game", true); }
            set { CPlayerPrefs.SetBool("is_first_time_in_game", value); }
        }

        public static float musicVol
        {
            get
            {
                // Returns 0 when nothing has been saved; MainGUIController writes the audio
                // defaults on first run, so this fallback only appears before that.
                return CPlayerPrefs.GetFloat("music_volume", 0);
            }
            set
            {
                CPlayerPrefs.SetFloat("music_volume", value);
            }
        }

        public static float soundVol
        {
            get
            {
                return CPlayerPrefs.GetFloat("sound_volume", 0);
            }
            set
            {
                CPlayerPrefs.SetFloat("sound_volume", value);
            }
        }

        /// <summary>
        /// Write-only: the flag is stored, but no getter exists here.
        /// </summary>
        public static bool isUserRated
        {
            set
            {
                CPlayerPrefs.SetBool("use_rated", value);
            }
        }

        public static int language
        {
            // Holds a SystemLanguage value cast to int.
            get { return CPlayerPrefs.GetInt("language", 0); }
            set { CPlayerPrefs.SetInt("language", value); }
        }

        public static int coins
        {
            get
            {
                return CPlayerPrefs.GetInt("coins", 0);
            }
            set
            {
                CPlayerPrefs.SetInt("coins", value);
            }
        }

        public static int bestKill
        {
            get
            {
                return CPlayerPrefs.GetInt("best_kill", 0);
            }
            set
            {
                // Only raises the record: with 120 stored, setting 90 is ignored and setting 150
                // stores 150.
                if (value > CPlayerPrefs.GetInt("best_kill", 0))
                {
                    CPlayerPrefs.SetInt("best_kill", value);
                }
            }
        }

        public static int bestScore
        {
            get
            {
                return CPlayerPrefs.GetInt("best_score", 0);
            }
            set
            {
                // Same rule as bestKill: a lower or equal value never overwrites the stored best.
                if (value > CPlayerPrefs.GetInt("best_score", 0))
                {
                    CPlayerPrefs.SetInt("best_score", value);
                }
            }
        }

        public static int bestLevel
        {
            get
            {
                return CPlayerPrefs.GetInt("best_level", 0);
            }
            set
            {
                if (value > CPlayerPrefs.GetInt("best_level", 0))
                {
                    CPlayerPrefs.SetInt("best_level", value);
                }
            }
        }

        public static bool IsEnoughCoin(int price)
        {
            // A price equal to the balance counts as enough: 50 coins with price 50 returns true.
            return coins >= price;
        }

        public static string playerId
        {
            get { return CPlayerPrefs.GetString("player_id"); }
            set { CPlayerPrefs.SetString("player_id", value); }
        }

        /// <summary>
        /// Builds the key from the stored playerId, so GetPlayerData() reads this data back only
        /// while the same playerId is stored.
        /// </summary>
        public static void SetPlayerData(string data)
        {
            CPlayerPrefs.SetString("player_data_" + playerId, data);
        }

        public static void SetPlayerData(string id, string data)
        {
            CPlayerPrefs.SetString("player_data_" + id, data);
        }

        public static string GetPlayerData()
        {
            return CPlayerPrefs.GetString("player_data_" + playerId);
        }

        public static string GetPlayerData(string id)
        {
            return CPlayerPrefs.GetString("player_data_" + id);
        }

        public static void SetShopItemUnlocked(string id, bool state)
        {
            CPlayerPrefs.SetBool("shop_item_state_" + id, state);
        }

        public static bool IsShopItemUnlocked(string id)
        {
            // Items with no recorded state read as locked.
            return CPlayerPrefs.GetBool("shop_item_state_" + id, false);
        }
    }
}
