/*
 * Pins objects to screen edges in world space and keeps them there when the window changes size.
 * Every playing instance joins one static list in Start. The first to start also runs a coroutine
 * that checks the screen once a frame. When the pixel size or the list count changes, that
 * coroutine converts the top-right screen corner to world space and has every listed anchor
 * recompute its position from that corner and its own offsets.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class AnchorPosition : MonoBehaviour
{
	public enum AnchorVertical
	{
		Top,
		Center,
		Bottom
	}
	
	public enum AnchorHorizontal
	{
		Left,
		Center,
		Right
	}

	public Camera mainCamera;
	public AnchorVertical anchorVertical = AnchorVertical.Center;
	public AnchorHorizontal anchorHorizontal = AnchorHorizontal.Center;
	public bool editMode = true;
	/// <summary>
	/// Distance inward from the chosen edges, in world units. An axis set to Center ignores it and
	/// keeps the object's current coordinate.
	/// </summary>
	public Vector3 anchor;

	/// <summary>
	/// World point of the top-right screen corner, written by the monitor. Edges are placed at plus
	/// or minus this value, so they are half extents only when the camera is centred on the origin.
	/// </summary>
	public Vector2 screenSize;

	Transform node;
	
	private AnchorVertical mVertical;
	private AnchorHorizontal mHorisontal;

	/// <summary>
	/// Shared by all anchors. It is only read and changed on the main thread, through Unity
	/// callbacks and the coroutine.
	/// </summary>
	static List<AnchorPosition> anchorsList;
	static bool monitorIsRunning = false;

	private void Awake ()
	{
		if (mainCamera == null) {
			mainCamera = Camera.main;
		}
		
		mVertical = anchorVertical;
		mHorisontal = anchorHorizontal;

		node = transform;
		// The first anchor makes the static list; a later one joins it and the running monitor.
		if (anchorsList == null) {
			monitorIsRunning = false;
			anchorsList = new List<AnchorPosition> ();
		}
	}
	private void OnDestroy ()
	{
		anchorsList.Remove (this);
		if (anchorsList.Count == 0) {
			monitorIsRunning = false;
		}
	}

	private void Start ()
	{
		// In edit mode nothing joins the list and no monitor starts, so objects are not moved
		// while editing.
		if (Application.isPlaying) {
			anchorsList.Add (this);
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
			// Waits one frame before the first check. The zeroed width, height and count then
			// differ from the real values, which forces a first placement.
			yield return null;
			
			// A new size, or an anchor that has joined or left, places every anchor again.
			if (width != Screen.width || height != Screen.height || count != anchorsList.Count) {
				// Z is 0, so for a perspective camera the corner is taken at the near distance it
				// gives. An orthographic camera ignores z.
				Vector3 size = mainCamera.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0.0f));
				for (int i = 0; i < anchorsList.Count; i++) {
					anchorsList [i].screenSize = size;
					anchorsList [i].RestorePosition ();
				}
				width = Screen.width;
				height = Screen.height;
				count = anchorsList.Count;
			}
		}
	}

	void RestorePosition ()
	{
		// Starts from the current position so that a Center axis and z stay unchanged. Example:
		// screenSize (5,3), Top with anchor.y 1 gives y 2, and Left with anchor.x 0.5 gives x
		// -4.5.
		Vector3 position = node.position;
		
		switch (anchorVertical) {
		case AnchorVertical.Top:
			position.y = screenSize.y - anchor.y;
			break;
		case AnchorVertical.Bottom:
			position.y = -screenSize.y + anchor.y;
			break;
		}
		
		switch (anchorHorizontal) {
		case AnchorHorizontal.Left:
			position.x = -screenSize.x + anchor.x;
			break;
		case AnchorHorizontal.Right:
			position.x = screenSize.x - anchor.x;
			break;
		}
		node.position = position;
	}

	/// <summary>
	/// Inverse of RestorePosition: returns the anchor offsets that would reproduce the given
	/// position. Example: screenSize.y 3 and Top with position.y 2 give 1. Center axes are copied
	/// through unchanged.
	/// </summary>
	Vector3 GetVectorAnchor (Vector3 position)
	{
		Vector3 result = position;
		
		switch (anchorVertical) {
		case AnchorVertical.Top:
			result.y = screenSize.y - position.y;
			break;
		case AnchorVertical.Bottom:
			result.y = screenSize.y + position.y;
			break;
		}
		
		switch (anchorHorizontal) {
		case AnchorHorizontal.Left:
			result.x = screenSize.x + position.x;
			break;
		case AnchorHorizontal.Right:
			result.x = screenSize.x - position.x;
			break;
		}
		return result;
	}
}
