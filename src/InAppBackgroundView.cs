/*
 * One background entry in the shop. SetData looks up the background and card-back sprites by name,
 * clears the price and name texts, stores the model and unmarks the entry. A click passes the
 * model to the owning BgsView.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic.Domino;

public class InAppBackgroundView : MonoBehaviour {
	public Sprite[] bgsSpr;
	public Image bgImage;

	public Sprite[] cardsBgSpr;
	public Image cardBgImage;

	public Text paid;
	public Text header;
	public BgsView parent;

	public Image chooseSpr;
	public Button button;
	public Text buyBtnText;

	public Text textName;

	public ItemModel model;

	public void SetData (string headerText, string cardBg, string paidText, ItemModel im) {
		header.text = TextManager.GetString(headerText);
		paid.text = string.Empty;

		// If no sprite name matches, the image keeps whatever sprite the prefab had.
		for (int i = 0; i < bgsSpr.Length; i++) {
			if (bgsSpr[i].name == headerText) {
				bgImage.sprite = bgsSpr[i];
				break;
			}
		}

		for (int i = 0; i < cardsBgSpr.Length; i++) {
			if (cardsBgSpr[i].name == cardBg) {
				cardBgImage.sprite = cardsBgSpr[i];
				break;
			}
		}

		textName.text = string.Empty;

		model = im;
		SetChoose(false);

		buyBtnText.text = TextManager.GetString("Select");
	}

	public void OnClickBtn () {
		parent.OnClickBtn(model);
	}

	public void SetChoose (bool isChoose) {
		chooseSpr.enabled = isChoose;
	}

	public void BtnEnable () {
		button.interactable = true;
	}
	
	public void BtnDisable () {
		button.interactable = false;
	}

	/// <summary>
	/// Removal happens 0.1 seconds after the call.
	/// </summary>
	public void Destroy () {
		Destroy(this.gameObject, 0.1f);
	}
}
