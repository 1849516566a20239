/*
 * Reacts when the player's transform meets this object by collision or trigger, and passes the
 * effect to GameManager or PlayerController according to type. Obstacles, portals and mode
 * switches stay in the level. Money, Running, shield and magnet pickups destroy themselves after
 * applying their effect.
 */
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// A level object and what it does when the player meets it. Pickups go away once taken.
    /// </summary>
    public class Label : MonoBehaviour
    {
        public enum TType
        {
            Obstacle,
            Money,
            Running,
            Shield,
            Magnet,
            Portal,
            Swap,
            Flappy,
            Gravity
        }

        [Header("Data")]
        public TType type;
        public int value = 1;
        [Header("Portal")]
        public Transform endPortal;
        public Vector2 force = Vector2.one;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // A collision reports the first contact point, which is passed on as the hit point.
            Meet(collision.collider, collision.contacts[0].point);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // A trigger has no contact point, so the object's own position is used instead.
            Meet(collision, transform.position);
        }

        void Meet(Collider2D collision, Vector3 point)
        {
            PlayerController player = MonoBehaviourSingleton<PlayerController>.Instance;
            GameManager gameManager = MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager;
            // Anything other than the player's own transform is ignored.
            if (collision.transform != player.player)
            {
                return;
            }

            switch (type)
            {
                // These cases return before the Destroy below, so the object stays in the level
                // for later passes.
                case TType.Obstacle:
                    gameManager.HitPlayer(transform, point);
                    return;
                case TType.Portal:
                    // The portal passes its entry and exit positions and its force on to the
                    // player.
                    player.SkillPortal(transform.position, endPortal.position, force);
                    return;
                case TType.Swap:
                    gameManager.SwitchGame(PlayerController.TGamePlay.Swap);
                    return;
                case TType.Flappy:
                    gameManager.SwitchGame(PlayerController.TGamePlay.Flappy);
                    return;
                case TType.Gravity:
                    gameManager.SwitchGame(PlayerController.TGamePlay.Gravity);
                    return;
                case TType.Money:
                    // Money adds value, which is 1 unless set otherwise on the object.
                    gameManager.AddMoney(value);
                    break;
                case TType.Running:
                    gameManager.AddRunning();
                    break;
                case TType.Shield:
                    gameManager.AddShield();
                    break;
                case TType.Magnet:
                    gameManager.AddMagned();
                    break;
            }
            Destroy(gameObject);
        }
    }
}
