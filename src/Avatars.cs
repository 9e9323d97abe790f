/*
 * Shows the local or opponent avatar sprite held in StaticHelpers inside a border, rescaling it in
 * LoadAvatar so it fills the size the image had at Start.
 */
using Logic;
using UnityEngine;


public class Avatars : GameComponent
{
	public SpriteRenderer image;
	public tk2dSprite spriteBorder;

	private Vector3 sizeDefault;

	public bool avatarOpponent;

	public override void Show(params object[] args)
	{
		image.renderer.enabled = true;
		spriteBorder.renderer.enabled = true;
		LoadAvatar ();
	}

	public override void Hide (params object[] args)
	{
		image.renderer.enabled = false;
		spriteBorder.renderer.enabled = false;
	}

	public void Refresh()
	{
		LoadAvatar();
	}

	void Start ()
	{
		// The size is captured before Hide, so LoadAvatar has a reference even when the first Show
		// comes later.
		sizeDefault = image.renderer.bounds.size;
		Hide ();
	}

	void LoadAvatar()
	{
		image.sprite = avatarOpponent
			? StaticHelpers.OppAvatar
				: StaticHelpers.MyAvatar;
		Vector3 size = image.renderer.bounds.size;
		Vector3 scale = image.transform.localScale;
		image.transform.localScale = new Vector3(
			scale.x * sizeDefault.x / size.x,
			scale.y * sizeDefault.y / size.y,
			sizeDefault.z);
	}
}
