/*
 * Acts as the view of the game chooser. It shows and hides its yes/no message on message_show and
 * message_hide, and reports shown and hidden as end_select_game events. It also relays button
 * presses and every item's events through its own OnResult. Start subscribes to the items, sets
 * the localized button texts, then waits one frame before hiding the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SelectGameComponent : LobbyUIBaseController, IGameComponent
{
	public LayoutElement layoutElement;
	public RectTransform content;
	public SelectGameItem[] selectItems;

	public Text textButtonYes;
	public Text textButtonNo;
	public Text textMessage;

	public MessageSimpleUIComponent message;

	public override event DLogicEvent OnResult;

	public override void Show(params object[] args)
	{
		base.Show(args);
		// The message box starts hidden each time the chooser opens.
		message.gameObject.SetActive(false);
	}

	public override void Do(params object[] args)
	{
		if(args[0] as string == "message_show")
		{
			message.Show();
			textMessage.text = args[1] as string;
		}
		if(args[0] as string == "message_hide")
		{
			message.Hide();
		}
	}

	protected override void OnShowed()
	{
		OnResult(this, new LogicEventArgs("end_select_game", "showed"));
	}

	protected override void OnHidded ()
	{
		OnResult(this, new LogicEventArgs("end_select_game", "hidden"));
	}

	public void OnButtonClick(string message)
	{
		OnResult(this, new LogicEventArgs("button", message));
	}

	private IEnumerator Start()
	{
		foreach (var item in selectItems)
		{
			item.OnResult += HandleOnResult;
		}

		textButtonNo.text = TextManager.GetString("buttonNewGame");
		textButtonYes.text = TextManager.GetString("buttonContinue");


		yield return null;
		canvas.SetActive(false);
	}

	private void HandleOnResult (object sender, LogicEventArgs args)
	{
		OnResult(sender, args);
	}
}
