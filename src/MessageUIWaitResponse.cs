/*
 * Wait popup that shows a message next to a running loader animation and reports its button
 * through two events. Show activates it, starts the loader, sets the text from args[0] when given
 * and fades in. A completed fade-out stops the loader and deactivates the popup. Start localizes
 * the button label and hides the popup after one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class MessageUIWaitResponse : SmoothAppearanceUIComponent, IGameComponent {
	#region Event
	public override event DLogicEvent OnResult;
	public event Action<string> OnClick;
	#endregion
	public Text messageText;
	public Text textButton;
	public AnimationStepRotation animLoader;

	private bool? buttonEnable;

	#region Public
	public override void Show (params object[] args)
	{
		this.gameObject.SetActive (true);
		animLoader.Play ();
		if (args.Length > 0) {
			// Any object is accepted; ToString turns it into the message.
			this.messageText.text = args[0].ToString();
		}
		StartCoroutine (Showing (Showed));
	}

	public void OnClickButton(string message) {
		// Each event is raised only when it has subscribers: OnResult with a "button" event, and
		// OnClick with the raw message.
		if (OnResult != null) {
			OnResult.Invoke(this, new LogicEventArgs("button", new object[]{message}));
		}
		if (OnClick != null) {
			OnClick (message);
		}
	}
	#endregion

	#region SMA
	public override void Hide (params object[] args)
	{
		if (gameObject.activeSelf) {
			StartCoroutine (Hidding (Hidded));
		}
	}

	void Hidded(bool completion) {
		if (completion) {
			animLoader.Stop();
			this.gameObject.SetActive (false);
		}
	}

	void Showed(bool completion) {
		if (completion) {
		}
	}
	#endregion
	#region Unity
	IEnumerator Start () {
		childRenderer = GetComponentsInChildren<CanvasRenderer> ();
		currentAlpha = 0;
		textButton.text = TextManager.GetString ("buttonCancel");
		yield return null;
		Hidded (true);
	}
	#endregion
}
