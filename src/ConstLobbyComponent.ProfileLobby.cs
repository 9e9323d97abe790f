/*
 * Fills the profile panel from EnvironmentDomino on Show: name, balance and avatar. The avatar
 * starts as the default sprite and is replaced when the loader's callback delivers a texture, and
 * Update keeps the balance text current while the panel runs.
 */
using UnityEngine;

using UnityEngine.UI;

public class ProfileLobbyComponent : LobbyComponent, IGameComponent
{
    public Text textName, textBalance;

    public Image imageAvatar;

	private float nextBalanceUpdate;

    public override event DLogicEvent OnResult;

    public override void Show(params object[] args)
    {
        base.Show(args);

        LoadPlayerAvatar(EnvironmentDomino.UserAvatarURL);

		textBalance.text = EnvironmentDomino.Balance.ToString();
		textName.text = EnvironmentDomino.UserName;
    }

    private void LoadPlayerAvatar(string avatarURL)
    {
        // The default is set first, so an empty URL or a download still in progress shows the
        // placeholder.
        imageAvatar.sprite = AvatarLoader.DefaultSprite;

        if (!string.IsNullOrEmpty(avatarURL))
        {
             // The callback may run later, replacing the sprite once the texture is ready.
             AvatarLoader.GetAvatar(EnvironmentDomino.UserAvatarURL, (texture) => { imageAvatar.sprite = AvatarLoader.CreateSprite(texture); });
        }
    }

	public override void Do(params object[] args) { base.Do(args); }

	public override void Hide(params object[] args) { base.Hide(args); }


	/// <summary>
	/// The balance is refreshed every 2.5 s rather than every frame; nextBalanceUpdate starting at 0
	/// makes the first frame refresh.
	/// </summary>
	public void Update()
	{
		if (Time.time > nextBalanceUpdate)
		{
			nextBalanceUpdate = Time.time + 2.5f;
			textBalance.text = EnvironmentDomino.Balance.ToString();
		}
	}
}
