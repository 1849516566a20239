/*
 * Keeps at most one listed toggle marked. Awake hands this manager to each ToggleUI, and Selected
 * switches each listed toggle on or off by whether it is the target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    public class ToggleManagerUI : CoreUI
    {
        [Header("Data")]
        public List<ToggleUI> listToggle = new List<ToggleUI>();

        private void Awake()
        {
            for (int i = 0; i < listToggle.Count; i++)
            {
                listToggle[i].Initialization(this);
            }
        }

        /// <summary>
        /// Marks the target and clears the rest; null clears all.
        /// </summary>
        public void Selected(ToggleUI target)
        {
            for (int i = 0; i < listToggle.Count; i++)
            {
                // A target that is not in the list leaves every toggle off, the same as null.
                listToggle[i].SwitchState(listToggle[i] == target);
            }
        }
    }
}
