/*
 * Empty MonoBehaviour: Start and Update have no bodies, so it does nothing.
 */
using UnityEngine;

namespace Paradigm
{
    public class Floor : MonoBehaviour
    {

        void Start()
        {
                

        }

        void Update()
        {

        }
    }
}
