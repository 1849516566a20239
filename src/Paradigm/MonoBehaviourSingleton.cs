/*
 * Gives each subclass one static instance, set in Awake or found in the scene on first access.
 */
using UnityEngine;

namespace Paradigm
{
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed instance also fails this check and is looked up again.
                if (!instance)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }
}
