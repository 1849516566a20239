/*
 * Provides setters for text, images and active state that UI scripts inherit. It also formats
 * times, plays effects through the app's CoreSound, and writes logs at a level chosen by a DDebug
 * color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Paradigm
{
    /// <summary>
    /// Shared helpers of every UI script.
    /// </summary>
    public class CoreUI : MonoBehaviour
    {
        public void SetString(TextMeshProUGUI target, string value)
        {
            target.text = value;
        }

        public void SetImage(Image target, Sprite sprite)
        {
            target.sprite = sprite;
        }

        public void SetActive(GameObject target, bool state)
        {
            target.SetActive(state);
        }

        /// <summary>
        /// Seconds as m:ss, for example 75 gives 1:15.
        /// </summary>
        public void SetTimeString(TextMeshProUGUI target, int seconds)
        {
            // Whole minutes come from integer division and the remainder is padded to two digits,
            // so 600 gives 10:00 and 5 gives 0:05.
            SetString(target, (seconds / 60) + ":" + (seconds % 60).ToString("00"));
        }

        public void Sound(CoreSound.TTypeSound type)
        {
            MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.PlayOneShot(type);
        }

        public static void DebugLog(string message, DDebug.TColor color = DDebug.TColor.Default)
        {
            // Error and Warning map to Unity's matching log levels, and any other color becomes a
            // normal log tagged with the color name in brackets.
            if (color == DDebug.TColor.Error)
            {
                Debug.LogError(message);
            }
            else if (color == DDebug.TColor.Warning)
            {
                Debug.LogWarning(message);
            }
            else
            {
                Debug.Log("[" + color + "] " + message);
            }
        }
    }
}
