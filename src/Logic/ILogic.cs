namespace Logic
{
    /// <summary>
    /// One state (block) of the logic state machine. The controller sets Parent when the state is
    /// added, and Active while it is the current state.
    /// </summary>
    public interface ILogic
    {
        ILogicController Parent { get; set; }

        bool Active { get; set; }

        void OnEnter(params object[] args);

        void Do(params object[] args);

        void OnExit(params object[] args);
    }
}
