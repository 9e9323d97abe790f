/// <summary>
/// The signature of component results (IGameComponent.OnResult) and of the controller's global
/// events (ILogicControllerAdvanced.OnGlobalEvent).
/// </summary>
public delegate void DLogicEvent(object sender, LogicEventArgs args);
