/*
 * Makes an object clickable without a visible sprite: Update raycasts from viewCamera on mouse
 * press and release and raises OnClickDown and OnClickUp, and SendPress fires both from code.
 */
using System;

using UnityEngine;

[AddComponentMenu("2D Toolkit/GUI/tk2dEmptyButton")]
public class tk2dEmptyButton : MonoBehaviour
{
	public event EventHandler OnClickUp;
	public event EventHandler OnClickDown;
	
	public Camera viewCamera;
	
	private bool buttonPressed  = false;
	public bool buttonEnable 	= true;
	
	public bool Enabled
	{
		get {
			return buttonEnable;
		}
		set
		{
			buttonEnable = value;
		}
	}
	
	public void	SendPress()
	{
		ClickDown();
		ClickUp(true);
	}
	
	public void ClickDown()
	{
		if (OnClickDown != null)
		{
			OnClickDown(this, new SimpleButtonEventArgs(base.name));
		}
		buttonPressed = true;
	}
	
	public void ClickUp(bool upOnButton)
	{
		if (OnClickUp != null)
		{
			OnClickUp(this, upOnButton ? new SimpleButtonEventArgs(base.name) : null);
		}
		buttonPressed = false;
	}
	
	private void Start()
	{
		if (viewCamera == null)
		{
			viewCamera = Camera.main;
		}

		// Without a collider the raycasts have nothing to hit, so a thin BoxCollider is added.
		if (collider == null)
		{
			var boxCollider = gameObject.AddComponent<BoxCollider>();
			var size = boxCollider.size;
			size.z = 0.2f;
			boxCollider.size = size;
		}
	}

	private void Update ()
	{
		if (buttonEnable)
		{
			if (!buttonPressed && Input.GetMouseButtonDown(0))
			{
				Ray ray = viewCamera.ScreenPointToRay( Input.mousePosition );
				RaycastHit hitInfo;
				if (collider.Raycast( ray , out hitInfo , 100000000.0f))
				{
					// The second ray stops just short of the hit, so any other collider in front
					// blocks the press.
					if (!Physics.Raycast( ray , hitInfo.distance - 0.01f))
					{
						ClickDown();
					}
				}
			}
			
			// A release over the button passes event args; a release elsewhere raises OnClickUp
			// with null args.
			if (buttonPressed && Input.GetMouseButtonUp(0))
			{
				Ray ray = viewCamera.ScreenPointToRay( Input.mousePosition );
				RaycastHit hitInfo;
				bool upOnButton = (collider.Raycast(ray, out hitInfo, 100000000.0f) && !Physics.Raycast(ray, hitInfo.distance - 0.01f));
				ClickUp(upOnButton);
			}
		}
	}
}
