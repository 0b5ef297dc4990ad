// Stand-in for the Kontagent analytics Unity binding: sends nothing, keeps every call and logs it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Nothing is sent to Kontagent in this stub. Each call is only logged and recorded in these public
/// lists, which Reset empties.
/// </summary>
public static class KontagentBinding
{
    public static bool sessionRunning { get; private set; }
    public static string apiKey { get; private set; }
    public static bool testMode { get; private set; }
    public static readonly List<Dictionary<string, string>> deviceInformation = new();
    public static readonly List<(string name, Dictionary<string, string> values)> customEvents = new();
    public static readonly List<(int value, Dictionary<string, string> values)> revenues = new();

    public static void Reset() { sessionRunning = testMode = false; apiKey = null; deviceInformation.Clear(); customEvents.Clear(); revenues.Clear(); }

    public static void startSession(string apiKey, bool testMode)
    {
        KontagentBinding.apiKey = apiKey;
        KontagentBinding.testMode = testMode;
        sessionRunning = true;
        Debug.Log("Kontagent startSession " + apiKey + " testMode=" + testMode);
    }

    public static void stopSession() { sessionRunning = false; Debug.Log("Kontagent stopSession"); }

    public static void sendDeviceInformation(Dictionary<string, string> optionalParams) { deviceInformation.Add(Log("sendDeviceInformation", optionalParams)); }

    public static void customEvent(string eventName, Dictionary<string, string> optionalParams)
    {
        customEvents.Add((eventName, Log("customEvent " + eventName, optionalParams)));
    }

    public static void revenueTracking(int value, Dictionary<string, string> optionalParams) { revenues.Add((value, Log("revenueTracking " + value, optionalParams))); }

    // Logs the call with its values, e.g. "Kontagent customEvent user_quit_app {st1=useraction, v=13}", and returns a copy of them.
    static Dictionary<string, string> Log(string call, Dictionary<string, string> values)
    {
        Dictionary<string, string> copy = values == null ? new Dictionary<string, string>() : new Dictionary<string, string>(values);
        Debug.Log("Kontagent " + call + " {" + string.Join(", ", copy.Select(kv => kv.Key + "=" + kv.Value)) + "}");
        return copy;
    }
}
