/*
 * Serializable skin entry that extends DataItem with a gameplay type, an icon, a prefab, an
 * explosion count and a size value.
 */
using UnityEngine;

namespace Paradigm
{
    [System.Serializable]
    public class DataSkin : DataItem
    {
        [Header("Data")]
        public PlayerController.TGamePlay type;
        public Sprite icon;
        public GameObject prefab;
        public int explosionCounter;
        public float sizeMimick;
    }
}
