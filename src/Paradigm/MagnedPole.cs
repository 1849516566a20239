/*
 * Each Magned call scans every Label in the level's active parts. It moves the Money labels that
 * are within range toward the player.
 */
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Pulls the money within the magnet effect's radius toward the player.
    /// </summary>
    public class MagnedPole : MonoBehaviour
    {
        [Header("Data")]
        public float speed = 10f;

        public void Magned()
        {
            PlayerController player = MonoBehaviourSingleton<PlayerController>.Instance;
            // The effect's x scale is used directly as the pull radius in world units.
            float radius = player.effectMagned.transform.localScale.x;
            foreach (PartLevel part in MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.levelManager.listActivePart)
            {
                foreach (Label label in part.GetComponentsInChildren<Label>())
                {
                    if (label.type == Label.TType.Money && Vector3.Distance(label.transform.position, player.player.position) <= radius)
                    {
                        // speed is in units per second and is scaled by the frame time, so a speed
                        // of 10 moves a label about 0.17 units in a 60 fps frame.
                        label.transform.position = Vector3.MoveTowards(label.transform.position, player.player.position, speed * Time.deltaTime);
                    }
                }
            }
        }
    }
}
