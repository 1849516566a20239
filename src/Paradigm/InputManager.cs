using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Turns the screen press into hold events: start on press, delay every frame it is held,
    /// end on release.
    /// </summary>
    public class InputManager : MonoBehaviourSingleton<InputManager>
    {
        public delegate void OnHold();
        public event OnHold startHold;
        public event OnHold delayHold;
        public event OnHold endHold;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && startHold != null)
            {
                startHold();
            }
            if (Input.GetMouseButton(0) && delayHold != null)
            {
                delayHold();
            }
            if (Input.GetMouseButtonUp(0) && endHold != null)
            {
                endHold();
            }
        }
    }
}
