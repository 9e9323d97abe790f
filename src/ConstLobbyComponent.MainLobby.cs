/*
 * Lobby screen that turns a button name passed to OnClickButton into a "button" result.
 */
using UnityEngine;

public class MainLobbyComponent : LobbyComponent, IGameComponent
{
    public override event DLogicEvent OnResult;

    public void OnClickButton(string message)
    {
        OnResult(this, new LogicEventArgs("button", message));
    }

    protected override void Start()
    {
        base.Start();
    }
}
