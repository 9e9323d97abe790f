/*
 * Base for lobby screens that fade a full-screen curtain image in and out over timeCurtain
 * seconds, around activating and deactivating a canvas. Both fades share currentAlpha, so
 * reversing mid-fade resumes from the current opacity. idCoroutine makes the newest fade win:
 * older coroutines stop and skip their callback. Subclasses react to the end of a fade through
 * OnShowed and OnHidded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LobbyUIBaseController : GameComponent, IGameComponent {
	public Image curtain;
	[Range(0f, 2f)]
	public float timeCurtain;
	public GameObject canvas;
	private int idCoroutine;
	private float currentAlpha = 1;

	#region Public
	public override void Show (params object[] args)
	{
		// Show is ignored once the canvas is shown; while the curtain is on (a fade), it fades in
		// from where the fade is.
		if (!canvas.activeSelf || curtain.enabled) {
			canvas.SetActive (true);
			StartCoroutine (Showing ());
		}
	}

	public override void Hide(params object[] args) {
		StartCoroutine(Hidding());
	}
	#endregion

	#region Protected
	virtual protected void OnHidded() {
	}

	virtual protected void OnShowed() {
	}
	#endregion

	#region Unity
	IEnumerator Showing() {
		// The time left is scaled by the current opacity: with timeCurtain 1 and currentAlpha 0.4,
		// the curtain clears in 0.4 s.
		float counterTime = Mathf.Clamp (timeCurtain * currentAlpha, 0, timeCurtain);
		int id = ++idCoroutine;
		while (id == idCoroutine && counterTime > 0) {
			counterTime -= Time.deltaTime;
			currentAlpha = counterTime / timeCurtain;
			curtain.color = new Color (1f, 1f, 1f, currentAlpha);

			yield return null;
		}
		if (id == idCoroutine) {
			curtain.enabled = false;
			OnShowed ();
		}
	}

	IEnumerator Hidding() {
		float counterTime = Mathf.Clamp (timeCurtain * currentAlpha, 0, timeCurtain);
		int id = ++idCoroutine;
		// The curtain is enabled before it fades in. The canvas is turned off only when this fade
		// finishes without being replaced.
		curtain.enabled = true;
		while (id == idCoroutine && counterTime < timeCurtain) {
			counterTime += Time.deltaTime;
			currentAlpha = counterTime / timeCurtain;
			curtain.color = new Color (1f, 1f, 1f, currentAlpha);

			yield return null;
		}
		if (id == idCoroutine) {
			canvas.SetActive (false);
			OnHidded ();
		}
	}
	#endregion
}
