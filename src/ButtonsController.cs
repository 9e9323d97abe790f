/*
 * Forwards clicks on a group of buttons as one result event, and can enable or disable the whole
 * group at once. Subscriptions are made in Awake.
 */
using System;
using UnityEngine;

public class ButtonsController : GameComponent, IGameComponent
{
	public tk2dSimpleButton[] buttons;
	
	public override event DLogicEvent OnResult;

	public void ButtonEnable ()
	{
		foreach (tk2dSimpleButton button in buttons) {
			button.Enabled = true;
		}
	}

	public void ButtonDisable ()
	{
		foreach (tk2dSimpleButton button in buttons) {
			button.Enabled = false;
		}
	}

	void Awake ()
	{
		foreach (tk2dSimpleButton button in buttons) {
			button.OnClickUp += OnClickButtons;
		}
	}

	void Start ()
	{
	}
	
	private void OnClickButtons (object sender, EventArgs e)
	{
		// The result pairs the fixed key "on_button" with the button's name in lower case, so a
		// listener can switch on either value.
		OnResult (sender, new LogicEventArgs ("on_button", (sender as tk2dSimpleButton).name.ToLower ()));
	}
}
