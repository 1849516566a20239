/*
 * Grappling-hook movement for a 2D player. Initialization must run first to cache the player's
 * Rigidbody2D and the hook's DistanceJoint2D and LineRenderer. StartHook casts a ray for ground.
 * DelayHook moves the rope end toward the hit point and, once it arrives, enables the joint and
 * pulls the player. EndHook clears all of this, and a hookPoint of Vector2.zero means no hook.
 */
using UnityEngine;

namespace Paradigm
{
    public class SwapMovement : MonoBehaviour
    {
        public LayerMask Ground;



        public float velocity { get; private set; }

        [Header("Hook")]
        public Vector3 hookOffset;
        public Transform hookTransform;
        private DistanceJoint2D hookPhys;
        private LineRenderer hookRenderer;

        private Transform player;
        private Rigidbody2D rTransform;

        private Vector2 hookPoint = Vector2.zero;
        private Vector2 hookPointLerp = Vector2.zero;
        private RaycastHit2D hit;

        [Header("Data")]
        [Range(0f, 1f)]
        public float lerp = 0.1f;
        [Range(1f, 10f)]
        public float distanceHook = 2f;



        public void Initialization(Transform targetPlayer)
        {
            player = targetPlayer;
            rTransform = player.GetComponent<Rigidbody2D>();

            hookPhys = hookTransform.GetComponent<DistanceJoint2D>();
            hookRenderer = hookTransform.GetComponent<LineRenderer>();
            hookRenderer.enabled = false;
        }
        public void CoreUpdate()
        {

        }
        public void ResetState()
        {
            EndHook();
        }
        private void Movement()
        {

            velocity = rTransform.velocity.magnitude;
            if (velocity < MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalMaxVelocity)
            {
                // Extra force is added only when the absolute x values of the player and the hook
                // differ by at most 1.5, e.g. x -1 and hook 0.8 differ by 0.2.
                if (Mathf.Abs(Mathf.Abs(player.position.x) - Mathf.Abs(hookPoint.x)) <= 1.5f)
                {
                    rTransform.AddForce(rTransform.velocity * (MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalPower / 2f), ForceMode2D.Force);

                }

            }
            // Pulls the player toward hookPoint at half globalPower units per second.
            player.Translate((hookPoint - (Vector2)player.position).normalized * ((MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager.globalPower / 2f) * Time.deltaTime));


            Vector3 pos = player.position;
            pos.z = 0f;
            player.position = pos;
        }
        public void StartHook()
        {

            // The ray direction is (1/distanceHook, 1), e.g. (0.5, 1) for 2, so larger values aim
            // more steeply upward. The ray reaches 50 units and hits only Ground layers.
            hit = Physics2D.Raycast(player.position + hookOffset, Vector2.up + Vector2.right / distanceHook, 50f, Ground);
            if (hit.collider)
            {
                hookRenderer.enabled = true;
                HookRenderer(player.position, player.position);
                hookPoint = hit.point;
                hookPointLerp = player.position;
                hookTransform.position = hookPoint;

                MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.StartHook);
            }
        }
        public void DelayHook()
        {
            // A zero hookPoint means no hook was set or EndHook cleared it.
            if (hookPoint == Vector2.zero) return;

            // Each call closes the fraction lerp of the remaining gap, e.g. 10 percent at 0.1.
            hookPointLerp = Vector3.Lerp(hookPointLerp, hookPoint, lerp);
            float dis = Vector3.Distance(hookPoint, hookPointLerp);
            HookRenderer(player.position, hookPointLerp);
            // Within 0.2 units the rope counts as attached. The sound and activation run only
            // while the joint is still disabled, which is the first such call.
            if (dis <= 0.2f)
            {
                if (hookPhys.enabled == false)
                {
                    MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(CoreSound.TTypeSound.EndHook);
                    hookTransform.gameObject.SetActive(true);
                }
                hookPhys.enabled = true;
                Movement();
            }
        }
        public void EndHook()
        {
            hookPhys.enabled = false;
            hookPoint = Vector2.zero;
            hookPointLerp = Vector2.zero;
            hookRenderer.enabled = false;
            hookTransform.gameObject.SetActive(false);
        }
        private void HookRenderer(Vector3 startPosition, Vector3 endPosition)
        {
            hookRenderer.SetPosition(0, startPosition);
            hookRenderer.SetPosition(1, endPosition);
        }

    }
}
