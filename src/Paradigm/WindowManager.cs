/*
 * Holds the scene's windows. It runs their Initialization, switches them by type and ticks each
 * window's CoreUpdate from Unity's Update. Initialization is not a Unity message, so it runs only
 * when something calls it. GetWindow lets callers reach a window's subclass members by its type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    public class WindowManager : CoreUI
    {
        [Header("Windows")]
        public List<WindowControll> ListWindow = new List<WindowControll>();

        public virtual void Initialization()
        {
            for (int i = 0; i < ListWindow.Count; i++)
            {
                ListWindow[i].Initialization();
            }
        }

        /// <summary>
        /// With state true the window opens and every other closes; with false only it closes.
        /// </summary>
        public virtual void CellWindow(WindowControll.TTypeWindow type, bool state)
        {
            // Example: CellWindow(Bank, true) opens Bank and hides every other window, while
            // CellWindow(Bank, false) hides only Bank and leaves the others as they are. All
            // windows that share the type are affected.
            foreach (WindowControll window in ListWindow)
            {
                if (window.TypeWindow == type && state)
                {
                    window.Open();
                }
                else if (window.TypeWindow == type || state)
                {
                    window.State(false);
                }
            }
        }

        public virtual WindowControll GetWindow(WindowControll.TTypeWindow type)
        {
            // Returns the first window of that type in list order, or null if there is none.
            return ListWindow.Find(window => window.TypeWindow == type);
        }

        protected virtual void Update()
        {
            for (int i = 0; i < ListWindow.Count; i++)
            {
                ListWindow[i].CoreUpdate();
            }
        }
    }
}
