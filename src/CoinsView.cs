/*
 * Holds the coin pack items in the shop. CreateItem spawns an InAppCoins prefab under container,
 * links it back here and fills it, and OnClickBtn sends end_on_item_click with the clicked model.
 * Show and Hide swap the scroll list and header between the active and disabled sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.Domino;

public class CoinsView : AssignerBase, IAssigner {
	public GameObject scrollView;
	public GameObject headerSpr;
	public GameObject headerDisabledSpr;

	public GameObject container;

	List<InAppCoinsView> coins;

	public CoinsView() {
	}

	#region implemented abstract members of AssignerBase
	public override void Start() {
		coins = new List<InAppCoinsView>();
		base.Start();
	}

	public void Show () {
		scrollView.SetActive(true);
		headerSpr.SetActive(true);
		headerDisabledSpr.SetActive(false);
	}

	public void Hide () {
		scrollView.SetActive(false);
		headerSpr.SetActive(false);
		headerDisabledSpr.SetActive(true);
	}

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args) {
	}

	public void CreateItem (ItemModel im) {
		GameObject item = (GameObject)Instantiate(Resources.Load("InAppCoins"));

		item.transform.SetParent(container.transform, false);

		item.GetComponent<InAppCoinsView>().parent = this;

		coins.Add (item.GetComponent<InAppCoinsView>());

		// The profit text is the reward, a line break and the localized chips word, and the price
		// gets a dollar sign, so a Cost of 2 shows as 2$.
		item.GetComponent<InAppCoinsView>().SetData(im.ItemName, im.Reward + "\n" + TextManager.GetString("chips"), im.Cost + "$", im);
	}

	public void OnClickBtn (ItemModel im) {
		SendActiveLogic(new object[]{"end_on_item_click", im});
	}

	public void DisableButtons () {
		foreach (var view in coins) {
			view.BtnDisable();
		}
	}
	
	public void EnableButtons () {
		foreach (var view in coins) {
			view.BtnEnable();
		}
	}

	public void Destroy () {
		while (coins.Count > 0) {
			coins[0].Destroy();
			coins.Remove(coins[0]);
		}
	}
	#endregion
}
