/*
 * Serializable entry pairing a Money or Premium type with an integer value and float price.
 */
using UnityEngine;

namespace Paradigm
{
    [System.Serializable]
    public class DataBank
    {
        public enum TType
        {
            Money = 0,
            Premium = 1
        }

        public TType type;
        public int value;
        public float price;
    }
}
