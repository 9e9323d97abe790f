/*
 * Event payload carrying an event name and a free array of extra values, which can be indexed
 * directly, plus a readable dump for logging.
 */
using System.Text;

public class LogicEventArgs : System.EventArgs
{
    public LogicEventArgs() : this(string.Empty) { }

    public LogicEventArgs(string eventName, params object[] args)
    {
        EventName = eventName;
        Args = args;
    }

    public object[] Args { get; set; }

    public string EventName { get; set; }

    public object this[int index]
    {
        get { return Args[index]; }
        set { Args[index] = value; }
    }

    public override string ToString()
    {
        // The output shows the name, then the length, then each argument on its own line.
        return string.Format("[LogicEventArgs: EventName = {0}; Length {2}]\n{1}", EventName, ToString(Args, "\n"), Args.Length);
    }

    public string ToString(object[] array, string separator)
    {
        // Null and empty arrays give a fixed message instead of an empty result.
        if (array == null) return "Array in null";
        if (array.Length == 0) return "Array is empty";

        StringBuilder builder = new StringBuilder();
        // Every element except the last is followed by the separator, so ["a", null, 3] with "\n"
        // gives "a\nnull\n3".
        for (int i = 0; i < array.Length - 1; i++)
        {
            builder.Append((array[i] == null ? "null" : array[i].ToString()) + separator);
        }
        return builder.Append(array[array.Length - 1]).ToString();
    }
}
