/*
 * Holds the board items in the shop. Start creates the list, and CreateItem spawns an InAppBoard
 * prefab under container and passes it the name, price text and model. Clicks on an item come back
 * through OnClickBtn and are sent as end_on_item_click with that model.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.Domino;

public class BoardsView : AssignerBase, IAssigner {
	public GameObject scrollView;
	public GameObject headerSpr;
	public GameObject headerDisabledSpr;

	public GameObject container;
	List<InAppBoardView> boards;

	public BoardsView () {
	}

	#region implemented abstract members of AssignerBase
	public override void Start() {
		boards = new List<InAppBoardView>();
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
		GameObject item = (GameObject)Instantiate(Resources.Load("InAppBoard"));

		item.transform.SetParent(container.transform, false);

		boards.Add (item.GetComponent<InAppBoardView>());

		item.GetComponent<InAppBoardView>().parent = this;

		item.GetComponent<InAppBoardView>().SetData(im.ItemName, im.Cost.ToString(), im);
	}

	public void OnClickBtn (ItemModel im) {
		Debug.Log(" on click btn");
		SendActiveLogic(new object[]{"end_on_item_click", im});
	}

	/// <summary>
	/// Only boards whose ItemId matches id get the choose marker; an unknown id clears every
	/// marker.
	/// </summary>
	public void SetChooseBoard (string id) {
		foreach (var view in boards) {
			if (view.model.ItemId == id) {
				view.SetChoose(true);
			} else {
				view.SetChoose(false);
			}
		}
	}

	public void DisableButtons () {
		foreach (var view in boards) {
			view.BtnDisable();
		}
	}
	
	public void EnableButtons () {
		foreach (var view in boards) {
			view.BtnEnable();
		}
	}

	/// <summary>
	/// Takes items from the front until the list is empty; each item's Destroy also unhooks it from
	/// its model.
	/// </summary>
	public void Destroy () {
		while (boards.Count > 0) {
			boards[0].Destroy();
			boards.Remove(boards[0]);
		}
	}
	#endregion
}
