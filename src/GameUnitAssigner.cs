using UnityEngine;
using System.Collections;
using ru.evrevex.utils;

using Logic;

/// <summary>
/// Provides timed callbacks, a delayed quit and Escape key handling, each reported back to the
/// active logic through SendActiveLogic.
/// </summary>
public class GameUnitAssigner : AssignerBase {
 
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
 		switch(args.EventName)
		{
			case "on_wait_pause":
				// args[0] must be a boxed float; an int or double fails the cast. A non-string
				// second argument gives a null callback name.
				StartCoroutine(WaitPause((float)args[0], (args.Args.Length>1) ? (args.Args[1] as string) : "end_wait_pause"));
				break;
			case "on_wait_frame":
				StartCoroutine(WaitFrame((int)args[0], (args.Args.Length>1) ? (args.Args[1] as string) : "end_wait_frame"));
				break;
			case "Quit application":
				StartCoroutine(WaitForQuit());
				break;
		}
	}
	
	IEnumerator WaitPause(float timeout, string callback)
	{
		yield return new WaitForSeconds(timeout);
		SendActiveLogic(callback, timeout);
	}
	IEnumerator WaitFrame(int count, string callback)
	{
		// The loop ends with count at -1, so the callback receives -1. For count 2, two frames
		// pass, then 0 > 0 fails and the decrement leaves -1.
		while(count-- > 0) {
			yield return null;
		}
		SendActiveLogic(callback, count);
	}
	IEnumerator WaitForQuit()
	{
		yield return new WaitForSeconds(0.5f);
		Application.Quit();
	}

	/// <summary>
	/// Checked every frame; each Escape press sends a "button" "escape" message.
	/// </summary>
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SendActiveLogic("button","escape");
		}
	}
}
