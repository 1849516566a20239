using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// The holder of a level object; CellDestroy breaks what it holds.
    /// </summary>
    public class ShieldDestroy : MonoBehaviour
    {
        public bool setDestroy;

        public void CellDestroy()
        {
            setDestroy = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
