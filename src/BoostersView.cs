using UnityEngine;
using Logic.Domino;

/// <summary>
/// Booster category view; items are only instantiated, not tracked, so they cannot be locked or
/// cleared from here.
/// </summary>
public class BoostersView : AssignerBase, IAssigner {
	public GameObject scrollView;
	public GameObject headerActiveSpr;
	public GameObject headerDisabledCoinsSpr;
	public GameObject headerDisabledBoardsSpr;

	public GameObject container;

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
	}

	public void OnClickBtn (ItemModel im) {
		Debug.Log(" on click btn");
		SendActiveLogic(new object[]{"end_on_item_click", im});
	}
}
