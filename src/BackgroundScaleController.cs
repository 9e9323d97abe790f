/*
 * Stretches background sprites to fill the screen, and stretches them again whenever the window
 * changes. It uses the same scheme as the anchors: a static list filled in Start during play, and
 * one coroutine, started by the first instance, that watches the screen size and list count once a
 * frame. The coroutine computes the world size of the view and calls StretchSprite on every listed
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundScaleController : MonoBehaviour
{
	public Camera mainCamera;
	public Renderer sprite;

	public Vector2 screenSize;
	public Vector2 screen;
	
	static List<BackgroundScaleController> currentList;
	static bool monitorIsRunning = false;
	
	private void Awake ()
	{
		if (mainCamera == null) {
			mainCamera = Camera.main;
		}
		
		// The first background makes the static list; a later one joins it and the running monitor.
		if (currentList == null) {
			monitorIsRunning = false;
			currentList = new List<BackgroundScaleController> ();
		}
	}
	
	private void OnDestroy ()
	{
		currentList.Remove (this);
		if (currentList.Count == 0) {
			monitorIsRunning = false;
		}
	}
	
	private void Start ()
	{
		if (Application.isPlaying) {
			currentList.Add (this);
			if (!monitorIsRunning) {
				StartCoroutine (ScreenMonitor ());
				monitorIsRunning = true;
			}
		}
	}
	
	IEnumerator<object> ScreenMonitor ()
	{
		int width = 0;
		int height = 0;
		int count = 0;
		while (true) {
			yield return null;
			
			// A new size, or a background that has joined or left, stretches every one again.
			if (width != Screen.width || height != Screen.height || count != currentList.Count) {
				// Doubles the world point of the top-right corner to get the full view width and
				// height, which assumes a camera centred on the origin. The pixel size is also
				// kept in screen as a side effect.
				Vector3 size = mainCamera.ScreenToWorldPoint (screen = new Vector3 (Screen.width, Screen.height)) * 2.0f;
				for (int i = 0; i < currentList.Count; i++) {
					currentList [i].screenSize = size;
					currentList [i].StretchSprite ();
				}
				width = Screen.width;
				height = Screen.height;
				count = currentList.Count;
			}
		}
	}
	
	void StretchSprite ()
	{
		Vector3 spriteScale = sprite.transform.localScale;
		// A zero scale would make the division below infinite, so the scale is first reset to one.
		if (spriteScale.x == 0.0f || spriteScale.y == 0.0f) {
			sprite.transform.localScale = spriteScale = Vector3.one;
		}

		Vector3 boundsSize = sprite.bounds.size;
		// Dividing the bounds by the current scale gives the sprite's unscaled size. Example:
		// bounds (4,3) at scale (2,1) give an unscaled size of (2,3), and a screen of (10,6) then
		// needs a scale of (5,2).
		spriteScale = new Vector3 (screenSize.x / (boundsSize.x / spriteScale.x), screenSize.y / (boundsSize.y / spriteScale.y), 1.0f);
		// On screens narrower than the minimum ratio, x takes the height's scale. This keeps the
		// sprite's proportions and lets its sides run off screen.
		if (screenSize.x / screenSize.y < ViewSetting.MinAspectRatio) {
			spriteScale.x = spriteScale.y;
		}
		
		sprite.transform.localScale = spriteScale;
	}
}
