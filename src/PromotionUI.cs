/*
 * Shows a uniformly random entry of promotionWord in txtProm on Start; the list needs at least one
 * entry.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Paradigm;

public class PromotionUI : CoreUI
{
    public List<string> promotionWord;

    public TextMeshProUGUI txtProm;

    public void Start()
    {
        SetString(txtProm, promotionWord[Random.Range(0, promotionWord.Count)]);
    }
}
