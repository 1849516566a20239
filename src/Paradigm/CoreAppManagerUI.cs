using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Paradigm
{
    /// <summary>
    /// Dialog windows: ListWindow holds the inactive originals and each CellWindow opens a fresh
    /// copy, which lives until it is removed or destroys itself.
    /// </summary>
    public class CoreAppManagerUI : WindowManager
    {
        [Header("Data")]
        public GraphicRaycaster raycaster;

        private List<WindowControll> listOpen = new List<WindowControll>();

        /// <summary>
        /// With state true a Singleton window first removes the other Singleton windows.
        /// </summary>
        public override void CellWindow(WindowControll.TTypeWindow type, bool state)
        {
            WindowControll example = base.GetWindow(type);
            if (state && example.TypePriority == WindowControll.TTypePriority.Singleton)
            {
                DisableAll(WindowControll.TTypePriority.Singleton);
            }

            WindowControll window = Instantiate(example, example.transform.parent);
            SetActive(window.gameObject, true);
            listOpen.Add(window);
            window.Initialization();
            window.Open();
        }

        public override WindowControll GetWindow(WindowControll.TTypeWindow type)
        {
            listOpen.RemoveAll(window => !window);
            return listOpen.FindLast(window => window.TypeWindow == type);
        }

        public void DisableAll(WindowControll.TTypePriority priority)
        {
            foreach (WindowControll window in listOpen.FindAll(window => window && window.TypePriority == priority))
            {
                listOpen.Remove(window);
                Destroy(window.gameObject);
            }
        }

        public void StateRaycast(bool state)
        {
            raycaster.enabled = state;
        }

        protected override void Update()
        {
            listOpen.RemoveAll(window => !window);
            foreach (WindowControll window in listOpen.ToArray())
            {
                window.CoreUpdate();
            }
        }
    }
}
