using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// One piece of the tunnel, from its origin lengthPart units along its right; the level places
    /// its objects in the slots.
    /// </summary>
    public class PartLevel : MonoBehaviour
    {
        [Header("Data")]
        public List<ShieldDestroy> listSlots = new List<ShieldDestroy>();
    }
}
