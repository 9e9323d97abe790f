/*
 * On its first update, fires the ad-show event when advertising is enabled, then hands control to
 * the logic given as the first entry argument and forwards the rest of the arguments to it; with
 * no usable target it falls back to "lobby".
 */
namespace Logic.Domino
{
	public class AdsBlockShow : DominoUnityLogicAdvanced
	{
		object callback;
		object[] nextArgs;

		public AdsBlockShow()
			: base()
		{ 
        }

		public override void OnEnter(params object[] args)
		{
			nextArgs = null;
			if (args.Length > 0)
			{
				// The target may be a logic name (string) or an ILogic instance; any other value,
				// null included, sends control to "lobby" in OnUpdate.
				callback = args[0];
				if (args.Length > 1)
				{
					// With args (next, a, b), nextArgs becomes (a, b).
					nextArgs = new object[args.Length - 1];
					for (int i = 0; i < nextArgs.Length; i++)
					{
						nextArgs[i] = args[i + 1];
					}
				}
			}
			else
			{
				// Cleared so that a target from an earlier entry is not reused.
				callback = null;
			}
		}

		public override void OnUpdate(float deltaTime, params object[] args)
		{
            if (MainSettings.AdvertisingEnabled)
			    DoGlobalEvent("on_admob_show");

			if (callback is string)
			{
                SetLogic(callback as string);
            }
            else if (callback is ILogic)
            {
                SetLogic(callback as ILogic);
            }
            else
            {
				SetLogic("lobby");
			}
		}

		void SetLogic(ILogic logic)
		{
			// Arguments are passed on only when the entry had more than one argument.
			if (nextArgs == null) SetActiveLogic(logic);
			else SetActiveLogic(logic, nextArgs);
		}

        void SetLogic(string nameLogic)
        {
            if (nextArgs == null) SetActiveLogic(nameLogic);
            else SetActiveLogic(nameLogic, nextArgs);
        }

    }
}
