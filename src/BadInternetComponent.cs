/*
 * Shows a dimmed overlay with a loading indicator while the connection is poor. Show and Hide each
 * start a half-second fade of the background's alpha. Each fade takes a new id, so only the latest
 * fade keeps running. The loader itself appears only after a half-second pause, and only if Hide
 * has not been called in the meantime.
 */
using System.Collections;
using UnityEngine;

public class BadInternetComponent : GameComponent, IGameComponent
{
	public GameObject loader;
	public SpriteRenderer background;
	int idBackground;
	Color hideColor = new Color (1,1,1,0);
	Color showColor = new Color (1,1,1,0.6f);

	public override void Show (params object[] args)
	{
		IsShow = true;
		SetBackground (true);
		// The IsShow check stops a Hide that comes within the pause from being undone by the
		// delayed activation.
		Pause (0.5f, delegate {
			if(IsShow){
				loader.SetActive (true);
			}
		});
	}

	public override void Hide (params object[] args)
	{
		IsShow = false;
		loader.SetActive (false);
		SetBackground (false);
	}

	void Awake ()
	{
		background.transform.localPosition = new Vector3(0, 0, background.transform.localPosition.z);
	    idBackground = 0;
	}

	/// <summary>
	/// Starts fully transparent and hides one frame later, so the overlay begins in the hidden
	/// state.
	/// </summary>
	private IEnumerator Start ()
	{
	    background.color = hideColor;
        yield return null;
		Hide ();
	}

	public void SetBackground (bool enable)
	{
		Color target = enable ? showColor : hideColor;
		StartCoroutine (SetAlphaBackground (background, background.color, target, 0.5f));
	}

	IEnumerator SetAlphaBackground (SpriteRenderer sprite, Color from, Color to, float timeout)
	{
		// Starting a new fade raises the shared counter. Any older fade then sees a different id,
		// leaves its loop and skips the final color write, so two fades never fight over the
		// sprite.
		int id = ++idBackground;
		float counterTime = 0f;
		float progress = 0.0f;
		while (id == idBackground) {
			counterTime += Time.deltaTime;
			progress = counterTime / timeout;
			// Breaks before the lerp so that the exact target is written below and never a value
			// past it.
			if (progress >= 1f) {
				break;
			}
			sprite.color = Color.Lerp (from, to, progress);
            yield return null;
        }
		if (id == idBackground) {
			sprite.color =  to;
		}
	}
}
