// Stand-in for the Google Analytics V3 plugin (GoogleAnalyticsV3, EventHitBuilder). The service is
// not rebuilt: each screen and event is written to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("Analytics event: " + builder.Category + " / " + builder.Action + " / " + builder.Label);
    }
}

public class EventHitBuilder
{
    public string Category { get; private set; }

    public string Action { get; private set; }

    public string Label { get; private set; }

    public EventHitBuilder SetEventCategory(string category)
    {
        Category = category;
        return this;
    }

    public EventHitBuilder SetEventAction(string action)
    {
        Action = action;
        return this;
    }

    public EventHitBuilder SetEventLabel(string label)
    {
        Label = label;
        return this;
    }
}
