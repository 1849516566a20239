/*
 * Base for components that instantiate a prefab, attach it to a parent and reset its local
 * position and rotation. The position-based overloads are empty virtual methods for subclasses to
 * fill.
 */
using UnityEngine;

namespace Paradigm
{
    public class SingleSpawn : MonoBehaviour
    {

        protected virtual GameObject Spawn(GameObject prefab, Transform parent = null)
        {
            if (!prefab)
            {
                return null;
            }

            var go = GetSpawn(prefab);
            var goTransform = go.transform;

            // Set parent
            goTransform.SetParent(parent);

            // Set Position
            goTransform.localPosition = Vector3.zero;
            goTransform.localRotation = Quaternion.identity;

            return go;
        }

        protected virtual void Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
        }

        protected virtual void Spawn(GameObject prefab, Vector3 position, Vector3 rotation)
        {
        }

        private GameObject GetSpawn(GameObject prefab)
        {
            return Instantiate(prefab);
        }
    }
}
