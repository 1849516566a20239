/*
 * Drives a 2D player body along the current middle level part and flips which way it is pulled
 * vertically. Initialization must run first, because it caches the player's Rigidbody2D that every
 * other method reads. Each CoreUpdate runs Movement, which pushes along the part's right vector up
 * to a global speed cap, eases vertical velocity toward a target set by direction, and turns the
 * player toward it. StartGravity and ResetState only rewrite direction, which the next Movement
 * picks up.
 */
using UnityEngine;

namespace Paradigm
{
    public class GravityMovement : MonoBehaviour
    {

        public float velocity { get; private set; }
        /// <summary>
        /// Only y is read: its sign picks the pull and its size scales it.
        /// </summary>
        public Vector2 direction;
        private Transform player;
        [Header("Data")]
        public float powerGravity = 2.5f;
        private Rigidbody2D rTransform;


        Quaternion lookDirection = new Quaternion();

        public void Initialization(Transform targetPlayer)
        {
            this.player = targetPlayer;
            rTransform = player.GetComponent<Rigidbody2D>();
            // Starts at y = 1, while StartGravity and ResetState always set plus or minus 2.
            direction = Vector2.up;
        }
        public void CoreUpdate()
        {
            Movement();
        }


        public void ResetState()
        {
            // Points the pull against the current vertical travel; zero vertical speed counts as
            // rising, so the pull goes down.
            if (rTransform.velocity.y >= 0) direction = new Vector2(0, -2);
            else direction = new Vector2(0, 2);
        }

        public void Movement()
        {

            velocity = rTransform.velocity.magnitude;

            // Compares total speed with the cap, but once past it only x is reset to the cap.
            if (velocity < MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalMaxVelocity)
            {

                rTransform.AddForce(
              MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.levelManager.listActivePart[MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.levelManager.midlePart].transform.right
              * MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalPower, ForceMode2D.Force);

            }
            else
            {
                Vector2 Velocity = rTransform.velocity;
                Velocity.x = MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalMaxVelocity;
                rTransform.velocity = Velocity;
            }
            Vector2 targetVelocity = rTransform.velocity;
            // With part right.y 0, direction.y 2 and powerGravity 2.5, the target y is 5; the lerp
            // below closes 10% of the gap per call.
            targetVelocity.y = (MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.levelManager.listActivePart[MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.levelManager.midlePart].transform.right.y + direction.y) * powerGravity;
            rTransform.velocity = Vector2.Lerp(rTransform.velocity, targetVelocity, 0.1f);



            // Turns the facing up or down by direction.y, and Lerp eases the player 10% toward it
            // per call.
            lookDirection = Quaternion.LookRotation(Vector3.forward + (Vector3.up * direction.y), Vector3.up);
            player.rotation = Quaternion.Lerp(player.rotation, lookDirection, 0.1f);
        }

        public void StartGravity()
        {
            // A direction.y of exactly 0 changes nothing and plays no sound.
            if (direction.y > 0)
            {
                direction = new Vector2(0, -2);
                MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.SwitchGravity);
            }
            else if (direction.y < 0)
            {
                direction = new Vector2(0, 2);
                MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.SwitchGravity);
            }
        }
    }
}
