/*
 * OnEnter and OnExit play the matching CoreSound sounds through the Sound helper inherited from
 * CoreUI.
 */
using UnityEngine;


namespace Paradigm
{
    public class ButtonUI : CoreUI
    {
        public void OnEnter()
        {
            Sound(CoreSound.TTypeSound.Enter);
        }
        public void OnExit()
        {
            Sound(CoreSound.TTypeSound.Exit);
        }
    }
}
