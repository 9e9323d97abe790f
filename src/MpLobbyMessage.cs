/*
 * Status overlay that either shows a message with a spinning loader, or shows it without the
 * loader and hides it after half a second.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class MpLobbyMessage : MonoBehaviour {
	public Text textMessage;
	public AnimationStepRotation animationRotate;

	internal void Show(string message)
	{
		// A newer message cancels the pending hide of an earlier ShowAndHide.
		StopAllCoroutines ();
		this.gameObject.SetActive (true);
		this.textMessage.text = message;
		this.animationRotate.gameObject.SetActive (true);
		this.animationRotate.Play ();
	}
	
	internal void ShowAndHide(string message)
	{
		Show (message);
		this.animationRotate.Stop ();
		this.animationRotate.gameObject.SetActive (false);
		// Deactivating the object in Hide ends this wait, and a later Show stops it too.
		StartCoroutine (Pause (0.5f, Hide));
	}
	
	internal void Hide()
	{
		this.animationRotate.Stop ();
		this.gameObject.SetActive (false);
	}

	void Start () {
	
	}

	/// <summary>
	/// Waits timeWait seconds of scaled time, then invokes callback.
	/// </summary>
	IEnumerator Pause(float timeWait, Action callback) {
		yield return new WaitForSeconds (timeWait);
		callback ();
	}
}
