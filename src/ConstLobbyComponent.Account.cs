/*
 * Shows one account button per sign-in service and turns clicks into a lobby result.
 * AccountLobbyComponent.Do reads the current account type: when signed in, only that service's
 * button stays visible with a sign-out caption; otherwise all three show sign-in captions. Each
 * AccountButton raises OnClick with its own buttonName, and the lobby component subscribes to all
 * three in Start and reports a "button" result carrying either that name or "logout".
 */
using UnityEngine;
using Logic.Domino;
using System;

public class AccountButton : MonoBehaviour
{
    public string buttonName;

    public UnityEngine.UI.Button currentButton;

    public UnityEngine.UI.Text currentTextButton;

    public string TextButton
    {
        get { return currentTextButton.text; }
        set { currentTextButton.text = value; }
    }

    /// <summary>
    /// Raised with buttonName; OnClickButton skips raising it when nobody has subscribed.
    /// </summary>
    public event Action<string> OnClick;

    public void OnClickButton()
    {
        if (OnClick != null)
        {
            OnClick(buttonName);
        }
    }

    public void Show()
    {
        // Interaction is switched back on at every Show, so a button left non-interactable becomes
        // clickable again.
        currentButton.interactable = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

public class AccountLobbyComponent : LobbyComponent, IGameComponent
{
    public AccountButton buttonVk;
    public AccountButton buttonFb;
    public AccountButton buttonGPGS;

    private string signInText = "signInWith";
    private string signOutText = "signOutFrom";

    /// <summary>
    /// Replaces the clicked button's name in the result when it is not empty; Do sets it to
    /// "logout" for a signed-in account and empties it for a signed-out one.
    /// </summary>
    private string buttonMessage;

    public override event DLogicEvent OnResult;

    public override void Do(params object[] args)
    {
        // Set first as the default; only the signed-out branch below clears it.
        buttonMessage = "logout";

        switch (EnvironmentDomino.UserAccountType)
        {
            case AuthType.VK:
                buttonVk.Show();
                buttonVk.TextButton = TextManager.GetString(signOutText) + " VK";
                ButtonHide(buttonFb, buttonGPGS);
                break;
            case AuthType.FB:
                buttonFb.Show();
                buttonFb.TextButton = TextManager.GetString(signOutText) + " Facebook";
                ButtonHide(buttonVk, buttonGPGS);
                break;
            case AuthType.GPGS:
                buttonGPGS.Show();
                buttonGPGS.TextButton = TextManager.GetString(signOutText) + " Play Games";
                ButtonHide(buttonVk, buttonFb);
                break;
            default:
                ButtonShow(buttonVk, buttonFb, buttonGPGS);
                buttonVk.TextButton = TextManager.GetString(signInText) + " VK";
                buttonFb.TextButton = TextManager.GetString(signInText) + " Facebook";
                buttonGPGS.TextButton = TextManager.GetString(signInText) + " Play Games";
                buttonMessage = string.Empty;
                break;
        }
    }

    private void ButtonHide(params AccountButton[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Hide();
        }
    }

    private void ButtonShow(params AccountButton[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Show();
        }
    }

    protected override void Start()
    {
        base.Start();

        buttonVk.OnClick += HandleOnClickButton;
        buttonFb.OnClick += HandleOnClickButton;
        buttonGPGS.OnClick += HandleOnClickButton;
    }

    private void HandleOnClickButton(string nameButton)
    {
        // When signed in, a click on the visible button, e.g. VK, is reported as "logout"; when
        // signed out, the clicked button's own name, e.g. the Facebook button's, is sent instead.
        if (buttonMessage.Length > 0)
        {
            nameButton = buttonMessage;
        }

        OnResult(this, new LogicEventArgs("button", nameButton));
    }
}
