/*
 * Overlay state that shows the current game's rules over a fore curtain. OnEnter keeps the state
 * passed in args[0]; the escape button returns to that state, and OnExit hides the rules and the
 * curtain.
 */
namespace Logic.Domino
{
	public class Help : DominoUnityLogicAdvanced
	{
		private IUnityLogic callback;

		public override void OnEnter(params object[] args)
		{
			callback = args[0] as IUnityLogic;
			DoGlobalEvent("on_curtain_fore", 0.7f, 0.5f);
			DoGlobalEvent("on_help_show", TextManager.GetString("rule_for_" + Controller.NameGame));
		}

		public override void Button(params object[] args)
		{
			if ((args[1] as string) == "escape")
				SetActiveLogic(callback);
		}

		public override void OnExit(params object[] args)
		{
			DoGlobalEvent("on_help_hide");
			DoGlobalEvent("on_curtain_fore", 0f, 0.5f);
		}

	}
}
