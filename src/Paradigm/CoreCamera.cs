/*
 * Moves the rig's root toward the player by the fraction smooth of the remaining gap on each
 * CoreUpdate. Initialization must run first, as it sets the player and snaps the root onto it.
 */
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// The camera rig: rootCamera follows the player, pivotCamera holds the camera's offset.
    /// </summary>
    public class CoreCamera : MonoBehaviour
    {
        [Header("Data")]
        public Transform rootCamera;
        public Transform pivotCamera;
        public CameraShake cameraShake;
        [Range(0f, 1f)]
        public float smooth = 0.1f;

        private Transform player;

        public void Initialization(Transform targetPlayer)
        {
            player = targetPlayer;
            CoreReset();
        }

        public void CoreUpdate()
        {
            // With smooth 0.1 the root closes a tenth of the gap per call, so a 10-unit gap
            // becomes 9.
            rootCamera.position = Vector3.Lerp(rootCamera.position, player.position, smooth);
        }

        public void CoreReset()
        {
            rootCamera.position = player.position;
        }
    }
}
