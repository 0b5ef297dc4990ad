// Stand-in for the Flurry analytics Unity SDK: sends nothing, keeps the session state and logs each call.
using UnityEngine;

public class FlurryAgent
{
    public static FlurryAgent Instance { get; private set; } = new FlurryAgent();
    public bool sessionRunning { get; private set; }
    public string apiKey { get; private set; }

    public static void Reset() { Instance = new FlurryAgent(); }

    public void StartSession(string apiKey) { this.apiKey = apiKey; sessionRunning = true; Debug.Log("Flurry StartSession " + apiKey); }

    public void EndSession() { sessionRunning = false; Debug.Log("Flurry EndSession"); }
}
