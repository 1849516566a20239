/*
 * Forwards both trigger and collision enter and exit events in 2D to the inherited OnEnter and
 * OnExit, passing the other object's transform each time.
 */
using UnityEngine;

namespace Paradigm
{
    public class TriggerView2D : CoreVisible
    {
        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            OnEnter(collision.transform);
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
            // collision.collider is the other object's collider, not this one's.
            OnEnter(collision.collider.transform);
        }
        protected virtual void OnCollisionExit2D(Collision2D collision)
        {
            OnExit(collision.collider.transform);
        }

        protected virtual void OnTriggerExit2D(Collider2D collision)
        {
            OnExit(collision.transform);
        }
    }
}
