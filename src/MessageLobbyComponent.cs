/*
 * Popup with a header, a message and one button, faded in and out by the coroutines of
 * SmoothAppearanceUIComponent. The button stays disabled during fades and is enabled only when a
 * fade-in completes; a completed fade-out deactivates the object. Start collects the child
 * CanvasRenderers for the fades, zeroes the alpha and hides the popup after one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MessageLobbyComponent : SmoothAppearanceUIComponent, IGameComponent {
	#region Event
	public override event DLogicEvent OnResult;
	#endregion
	public Text textHeader;
	public Text textMessage;
	public Button button;
	/// <summary>
	/// Null until the first call, so the first SetButtonEnable always writes button.enabled. Later
	/// calls write only on a change.
	/// </summary>
	private bool? buttonEnable;

	#region Public
	public override void Show (params object[] args)
	{
		this.gameObject.SetActive (true);
		SetButtonEnable (false);
		StartCoroutine (Showing (Showed));
		// args[0] is the header and args[1] the message; a non-string leaves that text null.
		SetMessage (args [0] as string, args [1] as string, null);

	}

	public void OnClick() {
		OnResult.Invoke(this, new LogicEventArgs("button", new object[]{"message_ok"}));
	}
	#endregion

	#region Private
	private void SetButtonEnable(bool enable) {
		if (!buttonEnable.HasValue || buttonEnable != enable) {
			button.enabled = enable;
			buttonEnable = enable;
		}
	}

	private void SetMessage(string header, string message, string[] buttons) {
		textHeader.text = header;
		textMessage.text = message;
	}
	#endregion

	#region SMA
		public override void Hide (params object[] args)
	{
			SetButtonEnable (false);
			// A hidden popup has nothing to fade out, and no coroutine can start on it.
			if (gameObject.activeSelf) {
				StartCoroutine (Hidding (Hidded));
			}

	}
	
	void Hidded(bool completion) {
		if (completion) {
			this.gameObject.SetActive (false);
		}
	}
		void Showed(bool completion) {
			if (completion) {
				SetButtonEnable (true);
			}
		}
		#endregion
	#region Unity
	IEnumerator Start () {
		childRenderer = GetComponentsInChildren<CanvasRenderer> ();
		currentAlpha = 0;
		yield return null;
		Hidded (true);
	}
	#endregion
}
