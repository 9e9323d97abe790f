/*
 * Menu button handler that loads the scene named shop.
 */
using UnityEngine;

public class MenuTempView : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void ShopBtnClick () {
		Application.LoadLevel("shop");
	}
}
