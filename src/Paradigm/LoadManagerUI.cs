/*
 * Subclasses CoreAppManagerUI without adding or overriding any members.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Paradigm
{
    public class LoadManagerUI : CoreAppManagerUI
    {
     
    }
}
