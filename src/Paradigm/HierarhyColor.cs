/*
 * Tints every listed particle system and sprite renderer with one colour, and can switch their
 * objects on or off. Any list left empty in the editor is filled in Awake from this object and its
 * children. With _event set, Start subscribes to the player's onSwitch event. It then applies the
 * typeColor of the listType entry whose type equals the player's current typeGamePlay, and
 * OnDestroy removes the subscription.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    public class HierarhyColor : MonoBehaviour
    {
        [Header("Data")]
        public bool _event;
        public List<ParticleSystem> listParticle = new List<ParticleSystem>();
        public List<SpriteRenderer> listRenderer = new List<SpriteRenderer>();

        // Mono Behaviour
        //-------------------------------------------------
        private void Awake()
        {
            // Only an empty list is filled automatically. Entries set in the editor are never
            // merged with found components.
            if (listParticle.Count <= 0)
            {
                ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < particles.Length; i++)
                {
                    listParticle.Add(particles[i]);
                }
            }

            if (listRenderer.Count <= 0)
            {
                SpriteRenderer[] renderer = GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < renderer.Length; i++)
                {
                    listRenderer.Add(renderer[i]);
                }
            }
        }

        private void Start()
        {
            if (_event)
            {
                MonoBehaviourSingleton<PlayerController>.Instance.onSwitch += GetColorSwitch;
                // The colour is applied once straight away, so it matches the current type before
                // any switch happens.
                GetColorSwitch();
            }
        }
        
        // Control
        //-------------------------------------------------
        private void GetColorSwitch()
        {
            // The first matching entry wins. If no type matches, the current colours are left
            // unchanged.
            for (int i = 0; i < MonoBehaviourSingleton<PlayerController>.Instance.listType.Count; i++)
            {
                if (MonoBehaviourSingleton<PlayerController>.Instance.typeGamePlay == MonoBehaviourSingleton<PlayerController>.Instance.listType[i].type)
                {
                    SwithcColor(MonoBehaviourSingleton<PlayerController>.Instance.listType[i].typeColor);
                    return;
                }
            }
        }

        public void SwithcColor(Color newColor)
        {
            DontHDMode(newColor);
        }

        public void StateAll(bool state)
        {
            for (int i = 0; i < listParticle.Count; i++)
            {
                // SetActive is only called on objects whose own active flag differs from the
                // requested state.
                if (listParticle[i].gameObject.activeSelf != state)
                {
                    listParticle[i].gameObject.SetActive(state);
                }
            }

            for (int i = 0; i < listRenderer.Count; i++)
            {
                if (listRenderer[i].gameObject.activeSelf != state)
                {
                    listRenderer[i].gameObject.SetActive(state);
                }
            }
        }

        private void DontHDMode(Color newColor)
        {
            for (int i = 0; i < listParticle.Count; i++)
            {
                // Entries whose objects were destroyed or left unassigned are skipped.
                if (listParticle[i])
                {
                    // startColor only affects particles emitted from now on. Particles already
                    // alive keep their colour.
                    listParticle[i].startColor = newColor;
                }
            }

            for (int i = 0; i < listRenderer.Count; i++)
            {
                if (listRenderer[i])
                {
                    listRenderer[i].color = newColor;
                }
            }
        }

        private void OnDestroy()
        {
            if (_event)
            {
                // This mirrors the subscription made in Start, so the player singleton stops
                // calling into a destroyed component.
                MonoBehaviourSingleton<PlayerController>.Instance.onSwitch -= GetColorSwitch;
            }
        }
    }
}
