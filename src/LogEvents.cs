/*
 * Sends Facebook app events and skips every call while no user is logged in.
 */
using System.Collections.Generic;
using Facebook;

public static class LogEvents
{
    private static void LogEvent(string name, int? value = null, Dictionary<string, object> data = null)
    {
        if (!FB.IsLoggedIn)
        {
            return;
        }
        // The int is formatted and parsed back as a float, so 5 becomes 5f, and null stays null.
        FB.AppEvents.LogEvent(name, value == null ? null : (float?)float.Parse(value.ToString()), data);
    }

    public static void LogEvent(string eventName, string value)
    {
        var data = new Dictionary<string, object>();
        // The event name doubles as the parameter key, so a button click logs {"Button":
        // buttonName}.
        data.Add(eventName, value);
        LogEvent(eventName, null, data);
    }

    public static void PostScore(string levelInfo)
    {
        LogEvent("PostScore", levelInfo);
    }

    public static void LogButtonClick(string buttonName)
    {
        LogEvent("Button", buttonName);
    }

    public static void LogSingleEvent(string name, int? value = null)
    {
        LogEvent(name, value);
    }
}
