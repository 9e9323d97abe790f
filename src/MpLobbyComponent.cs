/*
 * Multiplayer lobby screen built on the curtain fade of LobbyUIBaseController. Do is its command
 * entry: a string command in args[0] sets the balance text, the rooms, the status message or the
 * free-coins banner, or switches between the main, filter, create-room and room-connect states.
 * Start wires the filters, room list and room-connect panel to send "button" events through
 * OnResult, then turns the canvas off after one frame. Show resets the balance text and runs any
 * arguments as a Do command, so one call can open the lobby in a chosen state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MpLobbyComponent : LobbyUIBaseController, IGameComponent {
	#region Event
	public override event DLogicEvent OnResult;
	#endregion
	public Text textHeader;
	public Text textBalance;
	public MpLobbyFilters filters;
	public MpLobbyRoom rooms;
	public MpLobbyRoomConnect roomConnect;
	public MpLobbyMessage message;
	public MpLobbyPrewievFilter preview;

	public FreeCoinsComponent freeCoinsComponent;

	#region UI Event
	public void OnClickFreeCoins() {
		OnResult.Invoke (this, new LogicEventArgs ("button", new object[]{ "free_coins" }));
	}
	#endregion
	#region Public
	public override void Show (params object[] args)
	{
		base.Show (args);
		// Reset before Do, so a "set_balance" command in the same call replaces it.
		textBalance.text = "0";
		if (args.Length > 0) {
			Do (args);
		}
	}

	public override void Do (params object[] args)
	{
		// Arguments follow args[0]: "set_balance" takes any object, "set_rooms" a RoomData array,
		// "free_coins" a bool, "select_room" a RoomData and a string, and "message" a string or
		// "hide".
		switch (args [0] as string) {
		case "message":
			Message (args);
			break;
		case "get_filter":
			Debug.LogError("GetFilter: \n"+filters.GetFilter());
			// The current filter goes back as the "end_filter" result; GetFilter is read once for
			// the error log and once for the event.
			SendLogic ("end_filter", new object[]{ filters.GetFilter () });
			break;
		case "set_balance":
			textBalance.text = args [1].ToString ();
			break;
		case "set_rooms":
			rooms.SetRooms (args[1] as RoomData[]);
			break;
		case "room_clear":
			rooms.Clear ();
			break;

		// States
		case "create_room":
			StateCreateRoom ();
			break;
		case "select_filter":
			StateSelectFilter ();
			break;
		case "main_screen":
			StateMainScreen ();
			break;
		case "select_room":
			StateSelectRoom (args);
			break;

		case "free_coins":
			FreeCoins((bool)args[1]);
			break;
		}
	}


	private void FreeCoins(bool available) {
		if (available) {
			freeCoinsComponent.Show ();
		} else {
			freeCoinsComponent.Hide ();
		}
	}
	#endregion
	
	#region Protected
	protected override void OnHidded ()
	{
		OnResult.Invoke (this, new LogicEventArgs ("end_mp_lobby", new object[]{ "hide" }));
	}
	
	protected override void OnShowed ()
	{
		OnResult.Invoke (this, new LogicEventArgs ("end_mp_lobby", new object[]{ "show" }));
	}
	
	public override void Hide(params object[] args) {
		base.Hide (args);
	}
	
	#endregion

	#region UI Event
	public void OnClickButton(string message) {
		OnResult.Invoke (this, new LogicEventArgs ("button", new object[]{ message }));
	}
	#endregion

	#region Private
	void Awake() {
	}

	IEnumerator Start () {
		preview.Init (this.filters);
		// Each child event becomes a "button" result tagged with the action, followed by the
		// child's data. The room-connect panel passes its string alone.
		filters.OnApply += (string data) => {
			SendLogic("button", new object[]{"filter_apply", data});
		};
		filters.OnCreate += (RoomData data) => {
			SendLogic("button", new object[]{"filter_create", data});
		};
		rooms.OnClickRoom += (RoomData data) => {
			SendLogic("button", new object[]{"room_join", data});
		};
		roomConnect.OnClick += (string data) => {
			SendLogic("button", new object[]{data});
		};
		yield return null;
		canvas.SetActive (false);
	}

	private void Message(object[] args) {
		if(args[1] as string == "hide") {
			message.Hide();
		} else{
			message.Show (args[1] as string);
		}
	}

	void StateMainScreen() {
		textHeader.text = TextManager.GetString ("ml_header_main");
		roomConnect.Hide ();
		// The main screen shows the preview and rooms and hides the filters, and the room-connect
		// panel is hidden too.
		ScreenMode (true);
		preview.Show ();
	}

	void StateSelectFilter() {
		textHeader.text = TextManager.GetString ("ml_header_filters");
		ScreenMode (false);
		// Filter selection and room creation share the filters panel, told apart by the bool
		// passed to filters.Show.
		filters.Show (true);
	}

	void StateCreateRoom() {
		textHeader.text = TextManager.GetString ("ml_header_create_room");
		ScreenMode (false);
		filters.Show (false);
	}

	void StateSelectRoom(object[] args) {
		// Unlike the other states this does not call ScreenMode, so the visible panels stay as
		// they were.
		textHeader.text = TextManager.GetString ("ml_header_main");
		roomConnect.Show (args[1] as RoomData, args[2] as string);
	}


	void ScreenMode(bool mainScreen) {
		if (mainScreen) {
			// filters.Hide runs only for the main screen, before its object is deactivated.
			filters.Hide ();
		}
		filters.gameObject.SetActive (!mainScreen);
		preview.gameObject.SetActive (mainScreen);
		rooms.gameObject.SetActive (mainScreen);
	}

	private void SendLogic(string nameEvent, params object[] args) {
		OnResult.Invoke (this, new LogicEventArgs (nameEvent, args));
	}
	#endregion
}
