/*
 * Connects the quick-buy view to the logic layer. Show, hide and free-coin button state events
 * become Do calls. The view's buy, free-coins and back clicks are forwarded as button_ events with
 * args.Args attached.
 */
using UnityEngine;

public class FastBuyAssigner : AssignerBase, IAssigner {
	public string typeLogicBlock = string.Empty;

	public FastBuyAssigner () {
	}

	#region implemented abstract members of AssignerBase
	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args) {
		switch (args.EventName) {
		case "on_show_fastbuy":
			Do("Show", new object[]{args.Args});
			break;
		case "on_hide_fastbuy":
			Do("Hide", new object[]{args.Args});
			break;
		case "on_set_freecoins_btn_state":
			Do("SetFreeCoinsBtnState", new object[]{args.Args});
			break;
		}
	}

	/// <summary>
	/// Unlike the shop assigner, each forwarded button event carries args.Args as a second entry.
	/// </summary>
	protected override void HandleOnResult (object sender, LogicEventArgs args) {
		switch (args.EventName) {
		case "EventOnBuyBtnClick":
			SendActiveLogic(new object[]{"button_BuyBtn", args.Args});
			break;
		case "EventOnFreeCoinsBtnClick":
			SendActiveLogic(new object[]{"button_GetFreeCoins", args.Args});
			break;
		case "EventOnBackBtnClick":
			SendActiveLogic(new object[]{"button_BackBtn", args.Args});
			break;
		}
	}
	#endregion

}
