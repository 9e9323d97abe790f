/*
 * One coin pack entry. SetData writes the header, reward and BUY-prefixed price, then picks the
 * sprite whose name equals the header key and sizes it natively. A click hands the stored model to
 * the owning CoinsView.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic.Domino;

public class InAppCoinsView : MonoBehaviour {
	public Sprite[] coinsSpr;
	public Image coinsImage;

	public Text paid;
	public Text profit;
	public Text header;

	public ItemModel model;
	public CoinsView parent;

	public Button button;

	public void SetData (string headerText, string profitText, string paidText, ItemModel im) {
		header.text = TextManager.GetString(headerText);
		profit.text = profitText;
		paid.text = TextManager.GetString("BUY") + " " + paidText;

		for (int i = 0; i < coinsSpr.Length; i++) {
			if (coinsSpr[i].name == headerText) {
				coinsImage.sprite = coinsSpr[i];
				break;
			}
		}
		coinsImage.SetNativeSize();

		model = im;
	}

	public void OnClickBtn () {
		parent.OnClickBtn(model);
	}

	public void BtnEnable () {
		button.interactable = true;
	}
	
	public void BtnDisable () {
		button.interactable = false;
	}

	/// <summary>
	/// The GameObject is removed 0.1 seconds later.
	/// </summary>
	public void Destroy () {
		Destroy(this.gameObject, 0.1f);
	}
}
