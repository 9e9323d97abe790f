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

    /// <summary>The text: the message view writes out what it is given.</summary>
    public override string ToString()
    {
        return Message;
    }
}
