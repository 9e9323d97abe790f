/*
 * One board entry. SetData fills the header, price and sprite, stores the model and subscribes to
 * its change event. While the entry is alive, a later purchase turns the button text into TAKE!.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic.Domino;

public class InAppBoardView : MonoBehaviour {
	public Sprite[] boardsSpr;
	public Image boardImage;

	public Text paid;
	public Text header;
	public BoardsView parent;

	public Image chooseSpr;
	public Button button;
	public Text buyBtnText;

	public ItemModel model;

	public void SetData (string headerText, string paidText, ItemModel im) {
		header.text = TextManager.GetString(headerText);
		paid.text = paidText + "\n" + TextManager.GetString("chips");

		for (int i = 0; i < boardsSpr.Length; i++) {
			if (boardsSpr[i].name == headerText) {
				boardImage.sprite = boardsSpr[i];
				break;
			}
		}

		model = im;
		im.OnModelChange += HandleOnModelChange;
		SetChoose(false);

		if (model.Purchased) {
			buyBtnText.text = TextManager.GetString("TAKE!");
		} else {
			buyBtnText.text = TextManager.GetString("BUY");
		}
	}

	/// <summary>
	/// Only the purchased change is handled; when the model is not purchased, the price line is
	/// rewritten from model.Cost.
	/// </summary>
	void HandleOnModelChange (params object[] args) {
		switch ((string)args[0]) {
		case "purchased":
			if (model.Purchased) {
				if (buyBtnText != null) {
					buyBtnText.text = TextManager.GetString("TAKE!");
				} else {
					Debug.LogError("Exception!");
				}
			} else {
				paid.text = model.Cost.ToString () + "\n" + TextManager.GetString("chips");
			}
			break;
		}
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
	/// SetData hooked this view to the model's event, so every SetData must be paired with this
	/// call before the view is destroyed.
	/// </summary>
	public void Destroy () {
		model.OnModelChange -= HandleOnModelChange;

		Destroy(this.gameObject, 0.1f);
	}
}
