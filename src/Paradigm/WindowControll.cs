/*
 * Base class for the screens that WindowManager drives: it tags a window with its type and
 * priority and shows or hides it through its canvas. Initialization and CoreUpdate are empty hooks
 * for subclasses. WindowManager calls CoreUpdate every frame on each listed window, open or
 * closed.
 */
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// A window stays active while closed: its canvas is switched off, so its scripts keep running.
    /// </summary>
    public class WindowControll : CoreUI
    {
        public enum TTypeWindow
        {
            MainMenu,
            Skills,
            ShopSkin,
            Settings,
            Bank,
            Manual,
            Gameplay,
            SplashLoad,
            PreEnd,
            End,
            Ads,
            BuySkin
        }
        public enum TTypePriority
        {
            Default,
            Singleton
        }

        [Header("Window")]
        public TTypeWindow TypeWindow;
        public TTypePriority TypePriority;
        public Canvas canvasWindow;

        public virtual void Initialization()
        {
        }

        public virtual void Open()
        {
            State(true);
        }

        public virtual void CoreUpdate()
        {
        }

        public void State(bool state)
        {
            canvasWindow.enabled = state;
        }
    }
}
