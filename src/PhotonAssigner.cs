/// <summary>
/// Делает запрос на сервер. Регестрирует обработчики на сыбытия, генерируемые UI сервера, активируемые при рзбре ответа сервера.
/// </summary>
public class PhotonAssigner : UniversalAssigner, IAssigner
{
    /// <summary>
    /// Forwards the show, hide and do events as Connect, Disconnect and Do with the event's
    /// arguments; on_socket_queue passes its first argument to QueueSetEnable.
    /// </summary>
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        if (args.EventName == nameEventShow)
        {
            Do("Connect", args.Args);
        }
        else if (args.EventName == nameEventHide)
        {
            Do("Disconnect", args.Args);
        }
        else if (args.EventName == nameEventDo)
        {
            Do("Do", args.Args);
        }
        else if ("on_socket_queue" == args.EventName)
        {
            DoMethod("QueueSetEnable", args[0]);
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // Chat results are also raised as a global event before the base handling runs.
        if (args.EventName == "on_chat_event")
        {
            Controller.DoGlobalEvent(sender, args);
        }
        base.HandleOnResult(sender, args);
    }
}
