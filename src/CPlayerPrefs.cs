/*
 * Static pass-throughs to Unity's PlayerPrefs, with a bool pair stored on top of the int store.
 * Each getter takes a default, except GetString.
 */
using UnityEngine;

namespace MIRINO
{
    /// <summary>
    /// PlayerPrefs with defaults and bools, stored as 1 or 0.
    /// </summary>
    public static class CPlayerPrefs
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            // The default becomes 1 or 0 before the read, and only a stored 1 reads as true, so a
            // stored 2 reads as false.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            // true stores 1 and false stores 0, the values GetBool checks for.
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
