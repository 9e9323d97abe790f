/*
 * Routes purchase events to Do. Buy and fast-buy both call BuyItem, and args.Args is passed as it
 * is rather than wrapped.
 */
using UnityEngine;

public class UnibillAssigner : AssignerBase, IAssigner {
	public UnibillAssigner () {
	}

	#region implemented abstract members of AssignerBase
	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args) {
		switch (args.EventName) {
		case "on_init_unibill":
			Do("InitUnibill", args.Args);
			break;
		case "on_buy_item":
			Do("BuyItem", args.Args);
			break;
		case "on_fastbuy_item":
			Do("BuyItem", args.Args);
			break;
		case "on_restore_items":
			Do("RestoreItems");
			break;
		}
	}
	#endregion

}
