/*
 * Drives a row of AvatarPlayer objects from string commands: Do routes "load", "ready",
 * "not_connect" and "reset" to helpers that act on the avatars array by index, while Show and Hide
 * switch every avatar on or off.
 */
using UnityEngine;


public class AvatarController : GameComponent
{

	public AvatarPlayer[] avatars;

	public override void Show (params object[] args)
	{
		for (int i = 0; i < avatars.Length; i ++)
		{
			avatars[i].Show();
		}
	}
	
	public override void Do (params object[] args)
	{
		// args[0] picks the command and args[1] carries its payload; an unknown command does
		// nothing.
		switch ( args[0] as string )
		{
		case "load" :
			Loading(args[1] as string[]);
				break;
		case "ready" :
			Ready(args[1] as bool[]);
				break;
		case "not_connect" :
			BadInternet((int)args[1]);
				break;
		case "reset" :
			AnimationReset();
			break;
		}
	}
	
	public override void Hide (params object[] args)
	{
		for (int i = 0; i < avatars.Length; i ++)
		{
			avatars[i].SetSprite(AvatarLoader.DefaultSprite);
			avatars[i].Hide();
		}
	}

	void Start()
	{
		Hide();
	}

	void Loading(string[] avatarURL)
	{
		for (int i = 0; i < avatarURL.Length; i ++)
		{
			// Empty URLs leave that slot untouched; a non-empty one shows the default sprite until
			// the download callback swaps in the loaded image.
			if (avatarURL[i].Length > 0)
			{
				// Copying the element into a local gives each callback its own avatar rather than
				// the shared loop index.
				AvatarPlayer avatar = avatars[i];
				avatar.SetSprite(AvatarLoader.DefaultSprite);
				AvatarLoader.GetAvatar(avatarURL[i], (texture2D) => {
					var sprite = AvatarLoader.CreateSprite(texture2D);
					avatar.SetSprite(sprite);
				});
			}
		}
	}

	void BadInternet(int id)
	{
		avatars[id].NotConnect();
	}
	
	void Ready(bool[] state)
	{
		for (int i = 0; i < state.Length && i < avatars.Length; i ++)
		{
			if (state[i])
			{
				avatars[i].Ready();
			}
			else
			{
				avatars[i].Timer(10);
			}
		}
	}

	void AnimationReset()
	{
		for (int i = 0; i < avatars.Length; i ++)
		{
			avatars[i].Reset();
		}
	}
}
