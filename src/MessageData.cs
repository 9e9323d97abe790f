/// <summary>
/// The payload of "on_message_show": the text of a popup message.
/// </summary>
public class MessageData
{
    public MessageData(string message)
    {
        Message = message;
    }

    public string Message { get; private set; }
}
