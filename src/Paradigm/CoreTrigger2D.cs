/*
 * Forwards 2D trigger enter and exit events to the inherited OnEnter and OnExit, passing the other
 * collider's transform.
 */
using UnityEngine;

namespace Paradigm
{
    public class CoreTrigger2D : CoreVisible
    {
        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            OnEnter(col.transform);
        }
        protected virtual void OnTriggerExit2D(Collider2D col)
        {
            OnExit(col.transform);
        }
    }
}
