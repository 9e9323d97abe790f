/*
 * Lists background items in the shop. Each CreateItem spawns an InAppBackground prefab under
 * container, links it back to this view and gives it a card-back sprite name taken in creation
 * order. The bgs list, created in Start, is what selection, locking and Destroy walk over. Item
 * clicks return here and are sent on as end_on_item_click with the item's model.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.Domino;

public class BgsView : AssignerBase, IAssigner {
	public GameObject scrollView;
	public GameObject headerActiveSpr;
	public GameObject headerDisabledCoinsSpr;
	public GameObject headerDisabledBoardsSpr;

	public GameObject container;
	List<InAppBackgroundView> bgs;

	string[] nameCardBg = new string[]{"K_spades", "K_diamonds", "K_clubs", "K_hearts"};

	public BgsView() {
	}

	#region implemented abstract members of AssignerBase
	public override void Start() {
		bgs = new List<InAppBackgroundView>();
		base.Start();
	}

	public void Show () {
		scrollView.SetActive(true);

		headerActiveSpr.SetActive(true);
		headerDisabledCoinsSpr.SetActive(false);
		headerDisabledBoardsSpr.SetActive(false);
	}

	/// <summary>
	/// newCategory picks which disabled header stays visible; any other value leaves both disabled
	/// headers as they were.
	/// </summary>
	public void Hide (string newCategory) {
		scrollView.SetActive(false);
		
		headerActiveSpr.SetActive(false);

		switch (newCategory) {
		case "coins":
			headerDisabledCoinsSpr.SetActive(true);
			headerDisabledBoardsSpr.SetActive(false);
			break;
		case "boards":
			headerDisabledBoardsSpr.SetActive(true);
			headerDisabledCoinsSpr.SetActive(false);
			break;
		}
	}

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args) {
	}

	public void CreateItem (ItemModel im) {
		GameObject item = (GameObject)Instantiate(Resources.Load("InAppBackground"));
		
		item.transform.SetParent(container.transform, false);
		
		bgs.Add (item.GetComponent<InAppBackgroundView>());
		
		item.GetComponent<InAppBackgroundView>().parent = this;

		Debug.Log(im.ItemName);
		Debug.Log(bgs.Count);
		// The n-th item gets nameCardBg[n-1] because bgs.Count already includes the new item: the
		// first gets K_spades and the second gets K_diamonds.
		item.GetComponent<InAppBackgroundView>().SetData(im.ItemName, nameCardBg[bgs.Count - 1], im.Cost.ToString(), im);
	}

	public void OnClickBtn (ItemModel im) {
		Debug.Log(" on click btn");
		SendActiveLogic(new object[]{"end_on_item_click", im});
	}

	/// <summary>
	/// Marks only the views whose model ItemId equals id and clears all the others.
	/// </summary>
	public void SetChooseBg (string id) {
		foreach (var view in bgs) {
			if (view.model.ItemId == id) {
				view.SetChoose(true);
			} else {
				view.SetChoose(false);
			}
		}
	}

	public void DisableButtons () {
		foreach (var view in bgs) {
			view.BtnDisable();
		}
	}

	public void EnableButtons () {
		foreach (var view in bgs) {
			view.BtnEnable();
		}
	}

	public void Destroy () {
		while (bgs.Count > 0) {
			bgs[0].Destroy();
			bgs.Remove(bgs[0]);
		}
	}
	#endregion



}
