/*
 * Shop page that reports a restore request and purchases by item index as "button" results through
 * OnResult; its Do ignores all commands.
 */
using UnityEngine;

public class ShopLobbyComponent : LobbyComponent, IGameComponent {
	#region Event
	public override event DLogicEvent OnResult;
	#endregion

	#region UI Event
	public void OnClickRestore() {
		OnResult.Invoke (this, new LogicEventArgs("button", new object[]{"restore"}));
	}

	public void OnClickItem(int index) {
		// The click sends "buy" followed by the item index.
		OnResult.Invoke (this, new LogicEventArgs("button", new object[]{"buy", index}));
	}
	#endregion

	#region Public
	public override void Do (params object[] args)
	{
	}
	#endregion

	#region Unity
	protected override void Start()
	{
		base.Start ();
	}

	void Update () {

	}
	#endregion
}
