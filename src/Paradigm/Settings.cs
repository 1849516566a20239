/*
 * Settings window that maps each toggle to a profile flag. Cell dispatches on the toggle type.
 * When get is true the handler only shows the stored flag; otherwise it inverts the flag first and
 * then shows the new value.
 */
using UnityEngine;

namespace Paradigm
{
    public class Settings : WindowControll 
    {
        /// <summary>
        /// Called with get true from each toggle's Start to sync its look, and with get false when
        /// the player presses the toggle.
        /// </summary>
        public void Cell(SettingToggleSingle target, bool get = false)
        {
            switch (target.type)
            {
                case SettingToggleSingle.TType.Music:
                    CellMusic(target, get);
                    break;
                case SettingToggleSingle.TType.Sound:
                    CellSound(target, get);
                    break;
                case SettingToggleSingle.TType.HD:
                    CellHD(target, get);
                    break;
            }
        }

        void CellHD(SettingToggleSingle target, bool get = false)
        {
            if (!get)
            {
                Globals.Instance.coreProfile.hdMode = !Globals.Instance.coreProfile.hdMode;
                target.State(Globals.Instance.coreProfile.hdMode);
            }
            else
            {
                target.State(Globals.Instance.coreProfile.hdMode);
            }

            // Runs both when reading and when toggling, so the camera effect is reapplied whenever
            // an HD toggle starts.
            MonoBehaviourSingleton<PlayerController>.Instance.CameraEffect(Globals.Instance.coreProfile.hdMode);
        }

        void CellSound(SettingToggleSingle target, bool get = false)
        {
            if (!get)
            {
                Globals.Instance.coreProfile.soundMode = !Globals.Instance.coreProfile.soundMode;
                target.State(Globals.Instance.coreProfile.soundMode);
            }
            else
            {
                target.State(Globals.Instance.coreProfile.soundMode);
            }
        }

        void CellMusic(SettingToggleSingle target, bool get = false)
        {
            if (!get)
            {
                Globals.Instance.coreProfile.musicMode = !Globals.Instance.coreProfile.musicMode;
                target.State(Globals.Instance.coreProfile.musicMode);
            }
            else
            {
                target.State(Globals.Instance.coreProfile.musicMode);
            }

            // Likewise reapplies the background music state on every call, including the initial
            // sync.
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.BackgroundMusic(Globals.Instance.coreProfile.musicMode);
        }

        public void ExitGame()
        {
            // Save is called before Quit so that it runs before the application begins shutting
            // down.
            Globals.Instance.Save();
            Application.Quit();
        }
    }
}
