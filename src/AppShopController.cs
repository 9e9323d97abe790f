/*
 * Drives the shop window. Start records the parent position, fills the static labels and hides the
 * window; Show later restores that position, turns the canvas on, writes the balance and raises
 * end_shop_inited through OnResult. ShopFilled sorts each item by purchase type into the
 * CoinsView, BoardsView, BoostersView or BgsView component on the same object. Later calls fan out
 * to those views to select, lock, unlock or destroy items, and button clicks leave only as
 * OnResult event names.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic.Domino;

public class AppShopController : GameComponent, IGameComponent {
	/// <summary>
	/// Parent position captured in Start; Show puts the parent back here after Hide has moved it.
	/// </summary>
	Vector3 startPosition;
	public Button[] buttons;
	public Button freeCoinsBtn;
	public Text balanceText;
	public Text[] textsInComponent;
	public Canvas canvas;
	public override event DLogicEvent OnResult;

	void Start () {
		startPosition = transform.parent.position;

		SetTextInComponent();

		Hide();
	}

	public override void Show(params object[] args) {
		canvas.gameObject.SetActive(true);

		transform.parent.position = startPosition;

		// OnChangeBalance unwraps one level, so args[0] here must be the balance as an int;
		// Show(250) gives the label the text 250.
		OnChangeBalance(new object[]{args});

		OnResult(this, new LogicEventArgs("end_shop_inited"));
	}

	public override void Hide(params object[] args) {
		canvas.gameObject.SetActive(false);
		
		// Hiding lifts the parent to y 10000 while keeping this object's own x and z.
		transform.parent.position = new Vector3(transform.position.x, 10000, transform.position.z);
	}

	public void OnChangeBalance (params object[] args) {
		// Expects its real arguments wrapped in one array; an args[0] that is not an object[]
		// leaves args null, and the next line throws.
		args = args[0] as object[];

		balanceText.text = string.Empty + (int)args[0];
	}

	public void ShopFilled (params object[] args) {
		args = (object[])args[0];

		// Each item goes to one view chosen by PurchaseType, and types without a case are skipped;
		// the coins category is shown once all items are placed.
		for (int i = 0; i < ((ItemCollection)args[0]).Count; i++) {
			switch (((ItemCollection)args[0])[i].PurchaseType) {
			case ItemModel.PurchaseTypes.coins:
				GetComponent<CoinsView>().CreateItem(((ItemCollection)args[0])[i]);
				break;
			case ItemModel.PurchaseTypes.board:
				GetComponent<BoardsView>().CreateItem(((ItemCollection)args[0])[i]);
				break;
			case ItemModel.PurchaseTypes.booster:
				GetComponent<BoostersView>().CreateItem(((ItemCollection)args[0])[i]);
				break;
			case ItemModel.PurchaseTypes.bg:
				GetComponent<BgsView>().CreateItem(((ItemCollection)args[0])[i]);
				break;
			}
		}

		ShowCategory("coins");
	}

	public void ShowCategory (string category) {
		switch (category) {
		case "coins":
			GetComponent<CoinsView>().Show();
			// BgsView.Hide takes the category being opened, which picks the disabled header sprite
			// it shows.
			GetComponent<BgsView>().Hide ("coins");
			GetComponent<BoardsView>().Hide();
			break;
		case "bgs":
		case "boosters":
			GetComponent<BgsView>().Show();
			GetComponent<BoardsView>().Hide();
			GetComponent<CoinsView>().Hide();
			break;
		case "boards":
			GetComponent<BoardsView>().Show();
			GetComponent<CoinsView>().Hide();
			GetComponent<BgsView>().Hide ("boards");
			break;
		}
	}

	public void BuyItem (params object[] args) {
		// Only the button named MainMenuBtn is made interactable again; the item views are left as
		// they are.
		foreach (var button in buttons) {
			if (button.name == "MainMenuBtn") {
				button.interactable = true;
			}
		}
	}

	public void RestoreBtnClick () {
		OnResult(this, new LogicEventArgs("EventRestoreBtnClick"));
	}

	public void MenuBtnClick () {
		OnResult(this, new LogicEventArgs("EventMenuBtnClick"));
	}

	public void GetFreeCoinsBtnClick () {
		Debug.Log("++");
		OnResult(this, new LogicEventArgs("EventGetFreeCoinsBtnClick"));
	}

	public void SetChooseBoard (params object[] args) {
		args = (object[])args[0];

		GetComponent<BoardsView>().SetChooseBoard((string)args[0]);
	}

	public void SetChooseBg (params object[] args) {
		args = (object[])args[0];

		GetComponent<BgsView>().SetChooseBg((string)args[0]);
	}

	/// <summary>
	/// Locks the window's own buttons plus the coin and board items; background and booster items
	/// are not changed here.
	/// </summary>
	public void DisableButtons (params object[] args) {
		foreach (var button in buttons) {
			button.interactable = false;
		}

		GetComponent<CoinsView>().DisableButtons();
		GetComponent<BoardsView>().DisableButtons();
	}

	public void EnableButtons (params object[] args) {
		foreach (var button in buttons) {
			button.interactable = true;
		}
		
		GetComponent<CoinsView>().EnableButtons();
		GetComponent<BoardsView>().EnableButtons();
	}

	public void CloseShop (params object[] args) {
		GetComponent<CoinsView>().Destroy();
		GetComponent<BoardsView>().Destroy();
		GetComponent<BgsView>().Destroy();
		GetComponent<BoostersView>().Destroy();
	}

	public void SetFreeCoinsBtnState(params object[] args) {
		args = (object[])args[0];

		freeCoinsBtn.interactable = (bool)args[0];
	}

	void SetTextInComponent () {
		// textsInComponent needs at least twelve entries, indexes 0 to 11, in the order the
		// inspector links them; several labels share one key.
		textsInComponent[0].text = TextManager.GetString("shop");
		textsInComponent[1].text = TextManager.GetString("*after any purchase, ads will be removed");
		textsInComponent[2].text = TextManager.GetString("Restore##Purchases");

		textsInComponent[3].text = TextManager.GetString("Get Free Chips");
		
		textsInComponent[4].text = TextManager.GetString("TILE SETS");
		textsInComponent[5].text = TextManager.GetString("TILE SETS");
		
		textsInComponent[6].text = TextManager.GetString("CHIPS");
		textsInComponent[7].text = TextManager.GetString("CHIPS");
		
		textsInComponent[8].text = TextManager.GetString("BOOSTERS");
		textsInComponent[9].text = TextManager.GetString("BOOSTERS");
		textsInComponent[10].text = TextManager.GetString("BOOSTERS");
		
		textsInComponent[11].text = TextManager.GetString("OK");
	}
}
