/*
 * Turns clicks on a set of login buttons into one result event that carries the clicked button's
 * GameObject name, so listeners tell the buttons apart by name alone. Simple buttons report on
 * release and empty buttons on press, and both go through the same event.
 */
using System;
using UnityEngine;

public class AccountController : ComponentMovement
{
	public tk2dSimpleButton[] buttons;
	public tk2dEmptyButton[] buttonsEmpty;
    public TextMesh[] meshLogins;

	public override event DLogicEvent OnResult;

	void Start ()
	{
		Initialization ();
		foreach (tk2dSimpleButton b in buttons) {
			b.OnClickUp += HandleOnClickEnable;
		}
		
		foreach (tk2dEmptyButton b in buttonsEmpty) {
			b.OnClickDown += HandleOnClickDown;
		}
        foreach (TextMesh t in meshLogins) {
            // Puts the localized phrase in front of the label's existing text, so a label holding
            // only a service name ends up as the full caption.
            t.text = TextManager.GetString("Login with") + t.text;
        }
	}

	void HandleOnClickEnable (object sender, EventArgs e)
	{
		tk2dSimpleButton button = sender as tk2dSimpleButton;
		OnResult (this, new LogicEventArgs (button.name));
	}
	
	void HandleOnClickDown (object sender, EventArgs e)
	{
		tk2dEmptyButton button = sender as tk2dEmptyButton;
		OnResult (this, new LogicEventArgs (button.name));
	}
}
