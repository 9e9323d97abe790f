namespace Logic
{
    /// <summary>
    /// The controller as the Unity side sees it: it broadcasts global events to the assigners and is
    /// initialised and ticked by GameMainLogic.
    /// </summary>
    public interface ILogicControllerAdvanced : ILogicController
    {
        event DLogicEvent OnGlobalEvent;

        void DoGlobalEvent(object sender, LogicEventArgs args);

        void Init();

        void OnUpdate(float deltaTime, params object[] args);
    }
}
