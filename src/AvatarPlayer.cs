/*
 * Displays one player's avatar with overlays for the ready, countdown and not-connected states.
 * Public calls move between the private State values through SetState, which first undoes the
 * visual effects of the state being left and then stores the new one. SetSprite keeps any sprite
 * at the on-screen size measured in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AvatarPlayer : MonoBehaviour
{
	public SpriteRenderer image;
	
	public AnimationStepRotation round;
	
	public bool avatarRival = true;
	public Color colorInactive = Color.black;
	
	public tk2dSprite spriteReady;
	public tk2dSprite spriteTimer;
	
	public TextMesh textTimer;
	
	private State state = State.None;

	private Vector3 sizeDefault;

	private enum State
	{
		None,
		Normal,
		Timer,
		Ready,
		NotConnect
	}

	public void Show()
	{
		SetState(State.Normal);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		SetState(State.None);
		Stop();
		HideAllElements();
		// Rival avatars stay active with their overlays hidden; others are deactivated.
		if (!avatarRival)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetSprite(Sprite sprite)
	{
		image.sprite = sprite;
		Vector3 size = image.renderer.bounds.size;
		Vector3 scale = image.transform.localScale;
		// Scaling by default size over current bounds keeps the world size fixed: a sprite 4 units
		// wide against a 2-unit default at scale 1 ends at scale 0.5.
		image.transform.localScale = new Vector3(
			scale.x * sizeDefault.x / size.x,
			scale.y * sizeDefault.y / size.y,
			scale.z);
	}

	public void NotConnect()
	{
		// The guard keeps a repeated call from re-entering the state.
		if (state != State.NotConnect)
		{
			SetState(State.NotConnect);
			image.color = colorInactive;
			Play();
		}
	}

	public void Reset()
	{
		if (state != State.Normal)
		{
			SetState(State.Normal);
			HideAllElements();
		}
	}
	
	public void Ready()
	{
		SetState(State.Ready);
		image.color = Color.white;
		spriteReady.renderer.enabled = true;
	}
	
	public void Timer(float time)
	{
		// Only rivals show a countdown.
		if (avatarRival && state != State.Timer)
		{
			SetState(State.Timer);
			image.color = colorInactive;
			spriteTimer.renderer.enabled = true;
			textTimer.renderer.enabled = true;
			StartCoroutine(TimerPlay(time));
		}
	}

	void Awake()
	{
		sizeDefault = image.renderer.bounds.size;
	}

	void SetState(State state)
	{
		// Switches on the old state, so exit effects such as hiding the timer overlays happen
		// before the new state takes over.
		switch(this.state)
		{
		case State.None:
			break;
		case State.Normal:
			break;
		case State.NotConnect:
			image.color = Color.white;
			Stop();
			break;
		case State.Ready:
			spriteReady.renderer.enabled = false;
			break;
		case State.Timer:
			image.color = Color.white;
			spriteTimer.renderer.enabled = false;
			textTimer.renderer.enabled = false;
			break;
		}
		this.state = state;
	}

	IEnumerator TimerPlay(float counterTime)
	{
		// Leaving the Timer state ends the loop on the next frame; the text rounds, so 9.6 seconds
		// left shows "10".
		while (state == State.Timer && counterTime > 0)
		{
			counterTime -= Time.deltaTime;
			
			textTimer.text = counterTime.ToString("0");
			
			yield return null;
		}
		
		textTimer.renderer.enabled = false;
		spriteTimer.renderer.enabled = false;
	}
	
	void Play()
	{
		if (!round.IsPlaying)
		{
			image.color = colorInactive;
			round.gameObject.SetActive(true);
			round.Play();
		}
	}
	
	void Stop()
	{
		if (round.IsPlaying)
		{
			image.color = Color.white;
			round.Stop();
			round.gameObject.SetActive(false);
		}
	}

	void HideAllElements()
	{
		round.gameObject.SetActive(false);
		image.color = Color.white;
		spriteTimer.renderer.enabled = false;
		textTimer.renderer.enabled = false;
		spriteReady.renderer.enabled = false;
	}
}
