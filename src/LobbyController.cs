/*
 * Lobby screen controller that switches between named content pages and their tab buttons, and
 * passes UI activity outward as LogicEventArgs through OnResult. The curtain fade comes from
 * LobbyUIBaseController. Show with a name picks the page and tab, and Do runs string commands for
 * the buttons, background, free coins, an instant show and a wait message. Start blacks out the
 * curtain and wires the button and wait-message events. After one frame it deactivates every page
 * and the canvas, so nothing shows until Show is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LobbyController : LobbyUIBaseController, IGameComponent {
	#region Event
	public override event DLogicEvent OnResult;
	#endregion
	public LobbyComponent[] components;
	public LobbyButton[]buttons;
	public Image backgroundContent;
	public FreeCoinsComponent freeCoinsComponent;
	public MessageUIWaitResponse messageWait;

	LobbyComponent activeComponent;
	LobbyButton activeButton;

	#region UI Event
	public void OnClickFreeCoins() {
		OnResult.Invoke (this, new LogicEventArgs ("button", new object[]{ "free_coins" }));
	}
	#endregion

	#region Public
	public override void Show(params object[] args)
	{
		base.Show (args);
		// args[0] must be the componentName of an entry in components. The same string selects the
		// button whose nameButton matches, if any.
		if (args.Length > 0) {
			string name = args [0] as string;
			SetActiveComponent(name);
			SetActiveButton(name);
		}
	}

	public override void Do (params object[] args)
	{
		// Each command is checked on its own against args[0]. "bg_content" and "free_coins" also
		// need a bool in args[1], and "message_show" passes args[1] to the wait popup.
		if (args [0] as string == "button_hide") {
			for (int i = 0; i < buttons.Length; i++) {
				buttons [i].Hide ();
			}
		}
		if (args [0] as string == "button_show") {
			for (int i = 0; i < buttons.Length; i++) {
				buttons [i].Show ();
			}
		}
		if (args [0] as string == "bg_content") {
			backgroundContent.enabled = (bool)args [1];
		}

		if (args [0] as string == "free_coins") {
			if((bool)args[1]) {
				freeCoinsComponent.Show();
			} else{
				freeCoinsComponent.Hide();
			}
		}
		if (args [0] as string == "fast_show") {
			// Makes the canvas visible behind an opaque curtain with no fade. A following Show
			// still runs, because the curtain is enabled, and fades the curtain away.
			curtain.color = Color.black;
			curtain.enabled = true;
			canvas.SetActive (true);
		}

		if (args [0] as string == "message_show") {
			messageWait.Show (args[1]);
		}
		if (args [0] as string == "message_hide") {
			messageWait.Hide ();
		}
	}
	#endregion

	protected override void OnShowed ()
	{
		OnResult.Invoke (this, new LogicEventArgs ("end_lobby", new object[]{ "showed" }));
	}

	protected override void OnHidded ()
	{
		OnResult.Invoke (this, new LogicEventArgs ("end_lobby", new object[]{ "hidden" }));
	}

	#region Unity
	IEnumerator Start () {
		curtain.color = Color.black;
		curtain.enabled = true;

		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].OnClick += HandleOnClick;
		}

		// Wait-popup results, such as its button clicks, are raised again with the popup as
		// sender.
		this.messageWait.OnResult += (sender, args) => {
			OnResult.Invoke(sender, args);
		};

		// Deactivation waits one frame, so the pages have run their own Start before being
		// switched off.
		yield return null;
		for (int i = 0; i < components.Length; i++) {
			components [i].gameObject.SetActive (false);
		}
		canvas.SetActive (false);
	}
	#endregion

	#region Private

	private void HandleOnClick (string message)
	{
		// Lobby tab clicks reach the outside as a "controller" event carrying the button's
		// message.
		OnResult.Invoke (this, new LogicEventArgs ("controller", new object[]{message}));
	}

	private void SetActiveComponent(string name) {
		// Unity's object bool test is false when no page is active yet, so the first call only
		// shows.
		if ((activeComponent)) {
			activeComponent.Hide ();
		}
		activeComponent = components [FindComponent (name)];
		activeComponent.Show ();
	}

	private void SetActiveButton (string name)
	{
		// Deselects the old tab first. If the name matches no button, no tab ends up selected
		// while activeButton still refers to the old one.
		if ((activeButton)) {
			activeButton.IsSelect = false;
		}
		int index = FindButton (name);
		if (index > -1) {
			activeButton = buttons [index];
			activeButton.IsSelect = true;
		}
	}

	private int FindComponent(string name) {
		for (int i = 0; i < components.Length; i++) {
			if (components [i].componentName == name) {
				return i;
			}
		}
		return -1;
	}

	private int FindButton(string name) {
		for (int i = 0; i < buttons.Length; i++) {
			if (buttons [i].nameButton == name) {
				return i;
			}
		}
		return -1;
	}
	#endregion
}
