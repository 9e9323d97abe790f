/*
 * Holds one active logic and swaps it: the old one is flagged off and exited, then the new one is
 * flagged on and entered, both with the same arguments; null is allowed on either side.
 */
namespace Logic
{
	public abstract class LogicControllerBase : ILogicController
	{
        protected LogicControllerBase()
        {
        }

        public virtual ILogic Active { get; set; }

		public void SetActiveLogic(ILogic logic, params object[] args)
		{
			if (Active != null)
			{
				Active.Active = false;
				Active.OnExit(args);
			}

			Active = logic;

			if (Active != null)
			{
				Active.Active = true;
				Active.OnEnter(args);
			}
		}
	}
}
