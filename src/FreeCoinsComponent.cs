/*
 * Slides a free-coins banner between a hidden and a shown position and runs a repeating flare
 * sweep across it. Show and Hide animate through SmoothMovement while the object is active and
 * snap the position otherwise. Start keeps a position that an earlier Show placed. Update drives a
 * small state machine over stateFlare and counterTime: it waits flarePause seconds, sweeps the
 * flare image from positionLeft to positionRight, then starts over.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsComponent : MonoBehaviour {
	public Image imageFlare;
	public Transform positionLeft;
	public Transform positionRight;
	[Range(0f, 2f)]
	public float flareSpeed;
	[Range(0f, 15f)]
	public float flarePause;
	/// <summary>
	/// 0 means pausing and 1 means sweeping; any other value sends Update back to 0.
	/// </summary>
	private byte stateFlare;
	private float counterTime;
	private Transform node;

	[Range(0.01f, 3f)]
	public float showingTime;
	public Transform positionShow;
	public Transform positionHide;
	private bool isActive;
	private bool isPlaced;
	public SmoothMovement smooth;

	public bool IsActive
	{
		get { return isActive; }
		set { isActive = value; }
	}

	#region Unity
	/// <summary>
	/// Banner starts at the hidden position, unless a Show has placed it while it was inactive; Show
	/// must be called to bring it in.
	/// </summary>
	void Start () {
		isActive = true;
		node = imageFlare.transform;
		if (!isPlaced) {
			smooth.Node.localPosition = positionHide.localPosition;
		}
		Reset ();
	}
	#endregion

	#region Public
	public void Show() {
		if (gameObject.activeSelf) {
			smooth.Move (positionShow.localPosition, showingTime, null);
		} else {
			smooth.Node.localPosition = positionShow.localPosition;
			// Start runs later, when the object becomes active, and this flag makes it leave the
			// shown position instead of resetting to hidden.
			isPlaced = true;
		}
	}

	public void Hide() {
		if (gameObject.activeSelf) {
			smooth.Move (positionHide.localPosition, showingTime, null);
		} else {
			smooth.Node.localPosition = positionHide.localPosition;
		}
	}
	#endregion

	#region Private
	void Reset() {
		stateFlare = 0;
		counterTime = 0;
		SetFlare (0);
	}

	void Update () {
		switch (stateFlare) {
		case 0:
			if ((counterTime += Time.deltaTime) > flarePause) {
				counterTime = 0;
				stateFlare ++;
			}
			break;
		case 1:
			// flareSpeed is the sweep duration in seconds: with flareSpeed 0.5 and 0.25 s elapsed,
			// progress is 0.5 and the flare sits halfway.
			SetFlare ((counterTime += Time.deltaTime) / flareSpeed);
			if (counterTime > flareSpeed) {
				counterTime = 0;
				stateFlare ++;
			}
			break;
		// Reached one frame after the sweep ends. The flare stays at positionRight until the next
		// sweep, since Lerp clamps progress above 1.
		default:
			stateFlare = 0;
			break;
		}
	}

	void SetFlare(float progress) {
		node.localPosition = Vector3.Lerp (positionLeft.localPosition, positionRight.localPosition, progress);
	}
	#endregion
}
