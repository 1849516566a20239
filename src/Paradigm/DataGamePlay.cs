/*
 * Serializable settings for one gameplay type. The Data section holds physics values and a start
 * position. The Effect section holds the colour, prefab, animator and transforms for its visuals.
 */
using UnityEngine;

namespace Paradigm
{
    [System.Serializable]
    public class DataGamePlay
    {
        [Header("Data")]
        public PlayerController.TGamePlay type;
        public float gravity;
        public float mass;
        public float drag;
        public float smooth = 0.1F;
        public Vector3 startPos;

        [Header("Effect")]
        public int id;
        public float sizeMimick;
        public Transform content;
        public Transform contentDirPivot;
        public GameObject prefab;
        public Animator animControll;
        public Color typeColor;
    }
}
