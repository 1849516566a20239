using System.Collections.Generic;
using UnityEngine;

namespace Paradigm
{
    /// <summary>
    /// Pages of a window; only the page at step is shown.
    /// </summary>
    public class InitContent : CoreUI
    {
        [Header("Data")]
        public List<GameObject> listContents = new List<GameObject>();
        public int step;

        private int load;

        public void Initialization()
        {
            step = 0;
            load = 0;
        }

        public void CoreUpdate()
        {
            for (int i = 0; i < listContents.Count; i++)
            {
                SetActive(listContents[i], i == step);
            }
        }

        public void SwapForest(int page)
        {
            step = Mathf.Clamp(page, 0, listContents.Count - 1);
            CoreUpdate();
        }

        /// <summary>
        /// The next page to fill, in page order.
        /// </summary>
        public GameObject GetLoad()
        {
            return listContents[load++];
        }
    }
}
