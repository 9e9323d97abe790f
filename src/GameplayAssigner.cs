/// <summary>
/// Forwards global "on_gameplay" events, with their arguments, to Do under the name "Gameplay", and
/// ignores result events.
/// </summary>
public class GameplayAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        if (args.EventName == "on_gameplay")
        {
            Do("Gameplay", args.Args);
        }
    }
    protected override void HandleOnResult(object sender, LogicEventArgs args) { }
}
