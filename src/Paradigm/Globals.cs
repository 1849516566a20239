/*
 * Holds the player profile, the world timers and the preference store, and moves profile values to
 * and from storage under string keys. Initialization must run before Load or Save, because both
 * use the objects it creates. Load fills the profile and marks bought skins in DataBase. Save
 * writes the profile back, but takes current skin ids from PlayerController and skill levels from
 * the Skills window, so those scene objects must exist when Save runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Paradigm.SystemSaveAndLoad;
using System;

namespace Paradigm
{
    public class Globals : Singleton<Globals>
    {
        public CoreProfile coreProfile;
        public CoreWorldTime coreWorldTime;
        public CorePlayerPrefs corePlayerPrefs;
        /// <summary>
        /// Not created in Initialization.
        /// </summary>
        public CoreAdMob coreAdMob;

        /// <summary>
        /// Static string set by LoadData.
        /// </summary>
        public static string getLoaded;

        public void Initialization()
        {
            coreProfile = new CoreProfile();
            coreWorldTime = new CoreWorldTime();
            corePlayerPrefs = new CorePlayerPrefs();
        }

        public void CoreUpdate()
        {
            coreWorldTime.CoreUpdate();
        }

        /// <summary>
        /// Each Prefs call with ref overwrites the profile field from the stored key. The keys
        /// match Save, and "skillRadius" feeds skillMagnedRadius.
        /// </summary>
        public void Load()
        {
            corePlayerPrefs.PrefsInt("money", ref coreProfile.money);
            corePlayerPrefs.PrefsInt("midleDistance", ref coreProfile.midleDistance);
            corePlayerPrefs.PrefsInt("maximumDistance", ref coreProfile.maximumDistance);
             
            corePlayerPrefs.PrefsInt("curSwapID", ref coreProfile.curSwapID);
            corePlayerPrefs.PrefsInt("curFlyID", ref coreProfile.curFlyID);
            corePlayerPrefs.PrefsInt("curGravityID", ref coreProfile.curGravityID);

            corePlayerPrefs.PrefsInt("skillRunning", ref coreProfile.skillRunning);
            corePlayerPrefs.PrefsInt("skillShieldCounter", ref coreProfile.skillShieldCounter);
            corePlayerPrefs.PrefsInt("skillMagnedTime", ref coreProfile.skillMagnedTime);
            corePlayerPrefs.PrefsInt("skillRadius", ref coreProfile.skillMagnedRadius);

            corePlayerPrefs.PrefsBool("hdMode", ref coreProfile.hdMode);
            corePlayerPrefs.PrefsBool("soundMode", ref coreProfile.soundMode);
            corePlayerPrefs.PrefsBool("musicMode", ref coreProfile.musicMode);
            corePlayerPrefs.PrefsBool("premium", ref coreProfile.premium);

            corePlayerPrefs.PrefsBool("tutorialSwap", ref coreProfile.tutorialSwap);
            corePlayerPrefs.PrefsBool("tutorialFly", ref coreProfile.tutorialFly);
            corePlayerPrefs.PrefsBool("tutorialGravity", ref coreProfile.tutorialGravity);

            // Reads a fixed six timers, worldTimer0 to worldTimer5, while Save writes as many as
            // listDataTime holds.
            for (int i = 0; i < 6; i++)
            {
                coreWorldTime.SetTimer(corePlayerPrefs.PrefsTime("worldTimer" + i));
            }

            string[] split;

            string getValue = corePlayerPrefs.PrefsString("listSkins");
            // The stored list ends with a comma, so the last split entry is empty and is skipped.
            // For example, "0,3," marks listSkin[0] and listSkin[3] as bought.
            split = getValue.Split(char.Parse(","));
            for (int i = 0; i < split.Length; i++)
            {
                if (split[i] != null && split[i] != string.Empty)
                    MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[int.Parse(split[i])].buy = true;
            }
        }

        public void LoadData(string data)
        {
            getLoaded = data;
        }

        /// <summary>
        /// Each value goes to the same key Load reads.
        /// </summary>
        public void Save()
        {
            corePlayerPrefs.PrefsInt("money", coreProfile.money);
            corePlayerPrefs.PrefsInt("midleDistance", coreProfile.midleDistance);
            corePlayerPrefs.PrefsInt("maximumDistance", coreProfile.maximumDistance);

            // Saves the current skin id of each mode (swap, fly, gravity) from the player's
            // listType entries 0 to 2.
            corePlayerPrefs.PrefsInt("curSwapID", MonoBehaviourSingleton<PlayerController>.Instance.listType[0].id);
            corePlayerPrefs.PrefsInt("curFlyID", MonoBehaviourSingleton<PlayerController>.Instance.listType[1].id);
            corePlayerPrefs.PrefsInt("curGravityID", MonoBehaviourSingleton<PlayerController>.Instance.listType[2].id);

            // The skill levels are read from the Skills window entries 0 to 3, not from
            // coreProfile.
            corePlayerPrefs.PrefsInt("skillRunning", MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.Skills).GetComponent<SkillsUI>().listSkills[0].curCounter);
            corePlayerPrefs.PrefsInt("skillShieldCounter", MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.Skills).GetComponent<SkillsUI>().listSkills[1].curCounter);
            corePlayerPrefs.PrefsInt("skillMagnedTime", MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.Skills).GetComponent<SkillsUI>().listSkills[2].curCounter);
            corePlayerPrefs.PrefsInt("skillRadius", MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.Skills).GetComponent<SkillsUI>().listSkills[3].curCounter);

            corePlayerPrefs.PrefsBool("hdMode", coreProfile.hdMode);
            corePlayerPrefs.PrefsBool("soundMode", coreProfile.soundMode);
            corePlayerPrefs.PrefsBool("musicMode", coreProfile.musicMode);
            corePlayerPrefs.PrefsBool("premium", coreProfile.premium);

            corePlayerPrefs.PrefsBool("tutorialSwap", coreProfile.tutorialSwap);
            corePlayerPrefs.PrefsBool("tutorialFly", coreProfile.tutorialFly);
            corePlayerPrefs.PrefsBool("tutorialGravity", coreProfile.tutorialGravity);

            for (int i = 0; i < coreWorldTime.listDataTime.Count; i++)
            {
                corePlayerPrefs.PrefsTime("worldTimer" + i, coreWorldTime.listDataTime[i].endTime);
            }

            // Builds a comma-terminated id list of bought skins. For example, bought ids 0 and 3
            // give "0,3,".
            string getValue = null;
            List<DataSkin> tSkin = MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin;
            for (int i = 0; i < tSkin.Count; i++)
            {
                if (tSkin[i].buy)
                {
                    getValue += tSkin[i].id + ",";
                }
            }
            corePlayerPrefs.PrefsString("listSkins", getValue);
        }
    }
}
