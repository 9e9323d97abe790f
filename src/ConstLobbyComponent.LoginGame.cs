/*
 * Shows a social sign-in button chosen by the device language, plus a guest button: Russian or
 * Belarusian systems get VK and others get Facebook. Any of the three buttons reports its own name
 * as a "button" result.
 */
using UnityEngine;

public class LoginGameComponent : LobbyComponent, IGameComponent
{
    public AccountButton buttonVk;
    public AccountButton buttonFb;
    public AccountButton buttonGuest;

	private string signInText = "signInWith";

	public override event DLogicEvent OnResult;

	public void OnClickButton(string message)
	{
        OnResult(this, new LogicEventArgs("button", message));
	}

	public override void Show(params object[] args)
	{
		switch (Application.systemLanguage)
		{
            case SystemLanguage.Russian:
            case SystemLanguage.Belarusian:
		        buttonVk.TextButton = TextManager.GetString(signInText) + " VK";
                buttonVk.Show();
                buttonFb.Hide();
				break;
			default:
				buttonFb.TextButton = TextManager.GetString(signInText) + " Facebook";
				buttonFb.Show();
				buttonVk.Hide();
				break;
		}

        buttonGuest.TextButton = TextManager.GetString("signinGuest");

	    // Captions and visibility are set before the base show starts.
	    base.Show(args);
	}

    protected override void Start()
    {
        buttonFb.OnClick += OnClickButton;
        buttonVk.OnClick += OnClickButton;
        buttonGuest.OnClick += OnClickButton;

        base.Start();
    }
}
