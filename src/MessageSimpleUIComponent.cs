/*
 * Generic popup whose buttons report their own message string through OnResult as a "button"
 * event. It enables every button only after the fade-in completes and disables them when hiding
 * starts. It deactivates itself after a completed fade-out, or one frame after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MessageSimpleUIComponent : SmoothAppearanceUIComponent, IGameComponent {
	#region Event
	public override event DLogicEvent OnResult;
	#endregion
	public Button[] buttons;
	private bool? buttonEnable;

	#region Public
	public override void Show (params object[] args)
	{
		this.gameObject.SetActive (true);
		SetButtonEnable (false);
		StartCoroutine (Showing (Showed));
	}

	public void OnClick(string message) {
		OnResult.Invoke(this, new LogicEventArgs("button", new object[]{message}));
	}
	#endregion

	#region Private
	private void SetButtonEnable(bool enable) {
		// Null at first, so the first call always applies to every button.
		if (!buttonEnable.HasValue || buttonEnable != enable) {
			for (int i = 0; i < buttons.Length; i++) {
				buttons [i].enabled = enable;
			}
			buttonEnable = enable;
		}
	}
	#endregion

	#region SMA
	public override void Hide (params object[] args)
	{
		SetButtonEnable (false);
		// Checks activeInHierarchy, so a popup under an inactive parent skips the fade-out and
		// stays as it is.
		if (this.gameObject.activeInHierarchy)
			StartCoroutine (Hidding (Hidded));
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
