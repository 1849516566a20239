using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Keeps the objects that are in contact with this one, newest last.
    /// </summary>
    public class CoreVisible : MonoBehaviour
    {
        [Header("Data")]
        public List<Transform> listObject = new List<Transform>();

        protected virtual void OnEnter(Transform target)
        {
            listObject.Remove(target);
            listObject.Add(target);
        }

        protected virtual void OnExit(Transform target)
        {
            listObject.Remove(target);
        }

        /// <summary>
        /// Drops the objects destroyed while in contact.
        /// </summary>
        public virtual void CoreUpdate()
        {
            listObject.RemoveAll(target => !target);
        }
    }
}
