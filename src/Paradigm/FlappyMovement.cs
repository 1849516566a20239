/*
 * Moves the player's Rigidbody2D in flappy mode. Each CoreUpdate pushes it right up to a global
 * speed cap and leans the content with its vertical speed, and StartJump kicks it up.
 * Initialization must come first.
 */
using UnityEngine;

namespace Paradigm
{
    public class FlappyMovement : MonoBehaviour
    {

        public float velocity { get; private set; }
        private Transform player;
        private Transform content;
        [Header("Data")]
        public float powerJump = 6f;
        public float maxAngle = 45f;
        private Rigidbody2D rTransform;

        public void Initialization(Transform targetPlayer, Transform targetContent)
        {
            player = targetPlayer;
            content = targetContent;
            rTransform = player.GetComponent<Rigidbody2D>();
        }
        public void CoreUpdate()
        {
            Movement();
        }

        public void ResetState()
        {
            content.localRotation = Quaternion.identity;
        }

        public void Movement()
        {
            velocity = rTransform.velocity.magnitude;

            if (rTransform.velocity.x < MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalMaxVelocity)
            {
                rTransform.AddForce(Vector2.right * MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalPower, ForceMode2D.Force);
            }

            // The body leans with its vertical speed, nose up while rising.
            float angle = Mathf.Clamp(rTransform.velocity.y * 5, -maxAngle, maxAngle);
            // The factor 5 maps speed to degrees, so a vertical speed of 4 aims for 20 degrees and
            // 12 is clamped to 45. Each call turns a tenth of the way there.
            content.localRotation = Quaternion.Lerp(content.localRotation, Quaternion.Euler(0, 0, angle), 0.1f);
        }

        public void StartJump()
        {
            // Replaces the vertical speed rather than adding to it, so a jump is the same whether
            // the player is falling or rising.
            rTransform.velocity = new Vector2(rTransform.velocity.x, powerJump);
        }
    }
}
