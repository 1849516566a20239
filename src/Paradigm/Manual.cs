/*
 * Window whose Initialization and CoreUpdate first run the base window logic, then forward the
 * same call to its InitContent.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Paradigm
{
    public class Manual : WindowControll
    {
        [Header("Data")]
        public InitContent initContent;

        public override void Initialization()
        {
            base.Initialization();
            initContent.Initialization();
        }

        public override void CoreUpdate()
        {
            base.CoreUpdate();
            initContent.CoreUpdate();
        }
    }
}
