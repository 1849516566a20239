using UnityEngine;
using UnityEngine.UI;

namespace Paradigm
{
    /// <summary>
    /// Loading screen shown while a run restarts; its bar fills over defaultTimer seconds.
    /// </summary>
    public class SplashLoad : WindowControll
    {
        [Header("Data")]
        public float defaultTimer = 1f;
        public Image imgProgress;

        private float timer;

        public void SetTime()
        {
            timer = 0;
            imgProgress.fillAmount = 0;
        }

        public override void CoreUpdate()
        {
            base.CoreUpdate();

            timer += Time.deltaTime;
            imgProgress.fillAmount = Mathf.Clamp01(timer / defaultTimer);
        }
    }
}
