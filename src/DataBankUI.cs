/*
 * One offer row of the bank window: Initialization binds it to its Bank and index and writes the
 * texts, Buy passes the index to Bank.Buy, and Info drives the Animator's Enable flag.
 */
using UnityEngine.UI;
using UnityEngine;
using Paradigm;
using TMPro;

public class DataBankUI : CoreUI
{
	[Header ("Data")]
	public int index;

	public TextMeshProUGUI txtValue;
	public TextMeshProUGUI txtPrice;

	public Button buttonBuy;

	private Bank localBank;
	private Animator AnimControl;

	public void Initialization (Bank _localBank, int _index, int value = 0, float price = 0) {
		localBank = _localBank;
		index = _index;
		AnimControl = GetComponent<Animator> ();

		// A value of 0, as the premium row passes, leaves txtValue unchanged.
		if (value > 0) {
			SetString (txtValue, "+" + value.ToString ());
		}
		SetString (txtPrice, price.ToString ());
	}

	public void Buy () {
		if (!localBank) {
			return;
		}

		localBank.Buy (index);
	}

	public void Info (bool state) {
		if (!AnimControl) {
			return;
		}

		AnimControl.SetBool ("Enable", state);
	}
}
