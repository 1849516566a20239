/*
 * In-game skill indicator whose fill image spins and whose fill level SetValue sets from a current
 * and a maximum value.
 */
using UnityEngine;
using UnityEngine.UI;
using Paradigm;
using TMPro;

public class GameSkillUI : CoreUI
{
    public PlayerController.TSkill typeSkill;

    public TextMeshProUGUI txtValue;
    public Animator animControl;

    public Image fillAmount;

    private void Update()
    {
        // Spins at 80 degrees per second, independent of frame rate.
        fillAmount.transform.Rotate(Vector3.back * 80  * Time.deltaTime);
    }

    /// <summary>
    /// Returns |max - cur| in both modes; with invert, cur 2 and max 8 give fill 1 - 0.25 = 0.75
    /// and return 6.
    /// </summary>
    public float SetValue(float curValue, float maxValue, bool invenrt = false)
    {
        if (invenrt)
        {
            fillAmount.fillAmount = 1 - (curValue * 100 / maxValue) / 100;
            return Mathf.Abs(maxValue - curValue);
        }
        else
        {
            fillAmount.fillAmount = (curValue * 100 / maxValue) / 100;
            return Mathf.Abs(maxValue - curValue);
        }
    }
}
