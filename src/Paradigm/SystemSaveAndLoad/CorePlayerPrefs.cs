/*
 * Pairs of PlayerPrefs overloads for each kind of value. The int and bool reads take the value by
 * ref and replace it only when the key is stored, so the caller's value acts as the default. The
 * string and DateTime reads return a value. Bools are kept as the ints 1 or 0, and times as a tick
 * count in a string.
 */
using System;
using UnityEngine;

namespace Paradigm.SystemSaveAndLoad
{
    /// <summary>
    /// Loads by ref (a missing key keeps the default) and saves by value, over PlayerPrefs.
    /// </summary>
    public class CorePlayerPrefs
    {
        public void PrefsInt(string key, ref int value)
        {
            value = PlayerPrefs.GetInt(key, value);
        }

        public void PrefsInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void PrefsBool(string key, ref bool value)
        {
            // Only a stored 1 reads as true; any other stored int reads as false.
            value = PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
        }

        public void PrefsBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public string PrefsString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public void PrefsString(string key, string value)
        {
            PlayerPrefs.SetString(key, value ?? string.Empty);
        }

        public DateTime PrefsTime(string key)
        {
            // A missing key parses "0" and gives DateTime.MinValue; a stored string that is not an
            // integer makes long.Parse throw.
            return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
        }

        public void PrefsTime(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.Ticks.ToString());
        }
    }
}
