/*
 * One toggle in a group: clicks are passed to the ToggleManagerUI set by Initialization, and
 * SwitchState shows or hides the active object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Paradigm
{
    public class ToggleUI : CoreUI
    {

        [Header("Data")]
        public GameObject active;

        [Header("LocalData")]
        ToggleManagerUI _ToggleManagerUI;


        public void Initialization(ToggleManagerUI target)
        {
            _ToggleManagerUI = target;
        }
        public void OnEnter()
        {
            Sound(CoreSound.TTypeSound.Enter);
        }
        public void OnClick()
        {

            // Initialization must have run, or _ToggleManagerUI is null here.
            _ToggleManagerUI.Selected(this);
            Sound(CoreSound.TTypeSound.Click);
        }

        public void SwitchState(bool state)
        {
            SetActive(active, state);
        }
    }
}
