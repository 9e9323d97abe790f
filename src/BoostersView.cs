using UnityEngine;
using System.Collections.Generic;
using Logic.Domino;

/// <summary>
/// Booster category view; items are kept only so that Destroy can clear them; they are not locked
/// from here.
/// </summary>
public class BoostersView : AssignerBase, IAssigner {
	public GameObject scrollView;
	public GameObject headerActiveSpr;
	public GameObject headerDisabledCoinsSpr;
	public GameObject headerDisabledBoardsSpr;

	public GameObject container;
	List<GameObject> boosters = new List<GameObject>();

	public BoostersView () {
	}

	public void Show () {
		scrollView.SetActive(true);
		
		headerActiveSpr.SetActive(true);
		headerDisabledCoinsSpr.SetActive(false);
		headerDisabledBoardsSpr.SetActive(false);
	}
	
	public void Hide (string newCategory) {
		scrollView.SetActive(false);
		
		headerActiveSpr.SetActive(false);
		
		// Greys out the header of the category being switched to; other names change neither
		// disabled header.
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

	public void CreateItem (ItemModel im) {
		GameObject item = (GameObject)Instantiate(Resources.Load("InAppCoins"));
		
		item.transform.SetParent(container.transform, false);

		boosters.Add (item);
	}

	public void OnClickBtn (ItemModel im) {
		Debug.Log(" on click btn");
		SendActiveLogic(new object[]{"end_on_item_click", im});
	}

	public void Destroy () {
		// Removes from the front until empty, destroying each item once.
		while (boosters.Count > 0) {
			Destroy(boosters[0]);
			boosters.Remove(boosters[0]);
		}
	}
}
