/*
 * Serializable per-booster record that holds its type, its current state, its active and cooldown
 * durations, two short fields hidden in the Inspector, the BoosterUI it drives and an adv flag.
 */
using Paradigm;
using UnityEngine;


namespace Paradigm
{
    [System.Serializable]
    public class DataBooster
    {
        public enum TType {x2, Shield, Refresh}
        public enum TState { Default, Active, Couldown }
        public TType type;
        public TState state;
        public int secondActive;
        [HideInInspector]
        public short inedexActive;
        public int secondCouldown;
        [HideInInspector]
        public short inedexCould;

        public BoosterUI linkUI;

        public bool adv = true;
    }
}
