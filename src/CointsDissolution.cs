/*
 * Shows either a coin amount or a text message through one of two text displays. The first
 * argument chooses which, and the second is passed on as the content. Both displays start hidden
 * with a one-second timeout.
 */
using UnityEngine;

public class CointsDissolution : GameComponent, IGameComponent
{
	public GameObject soundShow;
	public ConverterTextMesh coinsShower;
	public ConverterTextMesh messagerShower;

	public override void Show (params object[] args)
	{
		// Any key other than these two is ignored. At least two arguments are needed whenever the
		// first one matches.
		switch (args [0] as string) {
		case "coins":
			ShowCoins (args [1]);
			break;
		case "message":
			ShowMessage (args [1]);
			break;
		}
	}

	private void ShowMessage(object content)
	{
		messagerShower.Show (content);
	}

	private void ShowCoins(object content)
	{
		// The sound plays only when music is on and a sound object has been assigned.
		if (MainSettings.Music && soundShow) {
			soundShow.audio.Play ();
		}
		
		coinsShower.Show (content);
	}

	void Start ()
	{
		messagerShower.Hide ();
		// The timeout is set after Hide, so it applies to the next Show.
		messagerShower.timeout = 1.0f;

		coinsShower.Hide ();
		coinsShower.timeout = 1.0f;
	}
}
