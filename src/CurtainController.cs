/*
 * Fades three full-screen sprite layers (field, background and foreground) to a given alpha over a
 * given time. When a fade ends it raises the result event with a key chosen by the caller.
 * Background and foreground can also be switched instantly between opaque and transparent. Awake
 * centres each layer in its parent and keeps its depth.
 */
using System;
using System.Collections;
using UnityEngine;

public class CurtainController : GameComponent, IGameComponent
{
	public SpriteRenderer field;
	public SpriteRenderer background;
	public SpriteRenderer foreground;

    private Color hideColor = new Color(1, 1, 1, 0);
    private Color showColor = Color.white;

    public override event DLogicEvent OnResult;

	/// <summary>
	/// When the fade ends, the result event carries keyBack, so the caller can tell which request
	/// has finished.
	/// </summary>
	public void SetField (float alpha, float timeout, string keyBack)
	{
		SetAlpha (field, alpha, timeout, delegate {
			OnResult (this, new LogicEventArgs (keyBack));
		});
	}

	public void SetBackground (float alpha, float timeout, string keyBack)
	{
		SetAlpha (background, alpha, timeout, delegate {
			OnResult (this, new LogicEventArgs (keyBack));
		});
	}
	
	public void SetForeground (float alpha, float timeout, string keyBack)
	{
		SetAlpha (foreground, alpha, timeout, delegate {
			OnResult (this, new LogicEventArgs (keyBack));
		});
	}

	public void ShowFast ()
	{
		// Changes only the background and foreground. The field layer keeps its color.
		background.color = showColor; 
		foreground.color = showColor; 
	}

	public void HideFast ()
	{
		background.color = hideColor; 
		foreground.color = hideColor; 
	}

	/// <summary>
	/// A timeout of zero or less sets the color and runs the callback at once.
	/// </summary>
	void SetAlpha (SpriteRenderer sprite, float alpha, float timeout, Action callback)
	{
		// Tint is always set back to white. Only alpha changes.
		Color target = new Color(1,1,1,alpha);
		if (timeout > 0f) {
			// Fades from the sprite's current color. Two fades on the same sprite at once would
			// both write to it each frame.
			StartCoroutine (SetAlphaCour (sprite, sprite.color, target, timeout, callback));
		} else {
			sprite.color = target;
			callback ();
		}
	}
	
	IEnumerator SetAlphaCour (SpriteRenderer sprite, Color colorFrom, Color colorTo, float timeout, Action callback)
	{
		float counterTime = 0f;
		// The last step can push the ratio above 1. Color.Lerp clamps its factor, so the sprite
		// still ends exactly at the target color.
		while (counterTime < timeout) {
			counterTime += Time.deltaTime;
            sprite.color = Color.Lerp(colorFrom, colorTo, counterTime / timeout);
            yield return null;
		}
		// Runs once, on the frame after the target is reached.
		callback ();
	}

	void Awake ()
	{
		background.transform.localPosition = new Vector3(0, 0, background.transform.localPosition.z);
		foreground.transform.localPosition = new Vector3(0, 0, foreground.transform.localPosition.z);
		field.transform.localPosition = new Vector3(0, 0, field.transform.localPosition.z);
	}

}
