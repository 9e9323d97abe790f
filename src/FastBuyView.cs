/*
 * A quick-buy popup. Show enables the canvas, unlocks the buttons and fills in the pack text, the
 * price and the matching coin sprite from the wrapped argument array. Each click locks buy and
 * back before raising its event through OnResult.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastBuyView : GameComponent, IGameComponent {

	public Sprite[] coinsSpr;
	public Image coinsImage;

	public Text paid;
	public Text profit;
	public Text headerText;
	public Text coinPackText;

	public Button buyBtn;

	public Button getFreeCoinsBtn;
	public Text getFreeCoinsText;

	public Button backBtn;
	public override event DLogicEvent OnResult;
	Vector3 startPosition;
	public Canvas canvas;

	void Start () {
		Hide();
		
		headerText.text = TextManager.GetString("TOP UP ACCOUNT");
		getFreeCoinsText.text = TextManager.GetString("Get Free Chips");
	}

	public override void Show(params object[] args) {
		canvas.enabled = true;

		BtnEnable();

		// After unwrapping, args[0] is the pack key, used both as a text key and as the sprite
		// name, and args[2] is the price text; args[1] is not read.
		args = (object[])args[0];

		coinPackText.text = TextManager.GetString("get_free_coins");

		profit.text = TextManager.GetString((string)args[0]);

		paid.text = TextManager.GetString("BUY") + " " + (string)args[2];

		for (int i = 0; i < coinsSpr.Length; i++) {
			if (coinsSpr[i].name == (string)args[0]) {
				coinsImage.sprite = coinsSpr[i];
				break;
			}
		}
		coinsImage.SetNativeSize();
	}

	public override void Hide(params object[] args) {
		canvas.enabled = false;
	}

	public void OnClickBtn (string name) {
		switch (name) {
		case "BUY":
			SendButtonEvent("EventOnBuyBtnClick");
			break;
		case "FREE":
			SendButtonEvent("EventOnFreeCoinsBtnClick");
			break;
		case "BACK":
			SendButtonEvent("EventOnBackBtnClick");
			break;
		}
	}

	/// <summary>
	/// Locking first stops a second click until the next Show calls BtnEnable again.
	/// </summary>
	void SendButtonEvent (string nameEvent) {
		BtnDisable();
		OnResult(this, new LogicEventArgs(nameEvent));
	}

	/// <summary>
	/// The free-coins button is left out here; only SetFreeCoinsBtnState changes it.
	/// </summary>
	public void BtnEnable () {
		buyBtn.interactable = true;
		backBtn.interactable = true;
	}

	public void BtnDisable () {
		buyBtn.interactable = false;
		backBtn.interactable = false;
	}

	public void SetFreeCoinsBtnState(params object[] args) {
		args = (object[])args[0];

		getFreeCoinsBtn.interactable = (bool)args[0];
	}
}
