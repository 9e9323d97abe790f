/*
 * Bridges the shop screen and the logic layer. Global events such as show, hide, balance changes
 * and item choices become named calls through Do. Button events raised by the shop component come
 * back through HandleOnResult and go out through SendActiveLogic. Start announces end_shop_inited
 * with a null argument once base setup has run.
 */
using UnityEngine;

public class AppShopAssigner : AssignerBase, IAssigner {
	public AppShopAssigner () {
	}

	#region implemented abstract members of AssignerBase
	public override void Start() {
		base.Start();

		SendActiveLogic(new object[]{"end_shop_inited", null});
	}

	/// <summary>
	/// Most events wrap args.Args in a one-element array, which fits the AppShopController handlers
	/// that unwrap args[0]; on_shop_show passes args.Args as it is, because Show does its own
	/// wrapping.
	/// </summary>
	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args) {
		switch (args.EventName) {
		case "on_close_shop":
			Do("CloseShop", new object[]{args.Args});
			break;
		case "on_shop_show":
			Do("Show", args.Args);
			break;
		case "on_shop_hide":
			Do("Hide");
			break;
		case "on_balance_changed":
			Do("OnChangeBalance", new object[]{args.Args});
			break;
		case "on_shop_filled":
			Do("ShopFilled", new object[]{args.Args});
			break;
		case "on_game_board_changed":
			Do("SetChooseBoard", new object[]{args.Args});
			break;
		case "on_game_bg_changed":
			Do("SetChooseBg", new object[]{args.Args});
			break;
		case "on_btn_disable":
			Do("DisableButtons", new object[]{args.Args});
			break;
		case "on_btn_enable":
			Do("EnableButtons", new object[]{args.Args});
			break;
		case "on_set_freecoins_btn_state":
			Do("SetFreeCoinsBtnState", new object[]{args.Args});
			break;
		}
	}

	protected override void HandleOnResult (object sender, LogicEventArgs args) {
		switch (args.EventName) {
		case "EventRestoreBtnClick":
			SendActiveLogic(new object[]{"button_Restore"});
			break;
		case "EventMenuBtnClick":
			SendActiveLogic(new object[]{"button_Menu"});
			break;
		case "EventGetFreeCoinsBtnClick":
			SendActiveLogic(new object[]{"button_GetFreeCoins"});
			break;
		case "end_shop_inited":
			SendActiveLogic(new object[]{args.EventName});
			break;
		}
	}
	#endregion

}
