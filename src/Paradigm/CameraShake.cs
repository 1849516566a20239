/*
 * Offsets the transform by Perlin noise around the local position saved in Awake. The shake's
 * strength ramps up over fadeIn seconds and down over fadeOut seconds. ShakeOnce sets the values
 * and restarts the timer. Update does nothing while magnitude is zero. StopShake, called directly
 * or when the fade reaches zero, puts the transform back.
 */
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Shakes its transform around its start position: the strength fades in, then out.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        private Vector3 startPosition;
        private float magnitude, roughness, fadeIn, fadeOut, timer;

        private void Awake()
        {
            startPosition = transform.localPosition;
        }

        private void Update()
        {
            if (magnitude <= 0)
            {
                return;
            }
            timer += Time.deltaTime;
            // With fadeIn 0.5 and fadeOut 1, timer 0.25 gives 0.5, timer 1 gives 0.5 and timer 1.5
            // gives 0, which stops the shake.
            float fade = timer < fadeIn ? timer / fadeIn : 1 - (timer - fadeIn) / fadeOut;
            if (fade <= 0)
            {
                StopShake();
                return;
            }
            float noise = timer * roughness;
            Vector3 offset = new Vector3(Mathf.PerlinNoise(noise, 0) - 0.5f, Mathf.PerlinNoise(0, noise) - 0.5f, 0);
            transform.localPosition = startPosition + offset * magnitude * fade;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
            fadeIn = fadeInTime;
            fadeOut = fadeOutTime;
            timer = 0;
        }

        public void StopShake()
        {
            magnitude = 0;
            transform.localPosition = startPosition;
        }
    }
}
