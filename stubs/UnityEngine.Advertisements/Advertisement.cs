// Stand-in for the Unity Ads 1.x SDK: a local ad service whose ads play for 3 s of real time.
namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions
{
    public bool pause;
    public System.Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    public const float adSeconds = 3f;
    // Host hook (the player's `ad finish|skip|fail`): the next ad's outcome; used once, then Finished again.
    public static ShowResult? nextResult;
    public static bool allowPrecache;
    public static string appId { get; private set; }
    public static bool testMode { get; private set; }
    public static bool isInitialized { get; private set; }
    public static bool isSupported => true;
    public static bool isShowing => player != null && player.options != null;
    static AdPlayer player;

    public static void Initialize(string appId, bool testMode)
    {
        Advertisement.appId = appId;
        Advertisement.testMode = testMode;
        isInitialized = true;
    }

    public static bool isReady(string zoneId) => isInitialized && !isShowing;

    // Failed means the ad could not be shown: the callback comes at once.
    public static void Show(string zoneId, ShowOptions options)
    {
        bool ready = isReady(zoneId);
        ShowResult result = ready ? nextResult ?? ShowResult.Finished : ShowResult.Failed;
        if (ready)
            nextResult = null;
        if (result == ShowResult.Failed)
        {
            options?.resultCallback?.Invoke(result);
            return;
        }
        if (player == null)
        {
            GameObject go = new GameObject("UnityAdsPlayer");
            Object.DontDestroyOnLoad(go);
            player = (AdPlayer)go.AddComponent(typeof(AdPlayer));
        }
        player.Play(options ?? new ShowOptions(), result);
    }
}

// The ad on screen: ends after adSeconds of real time, then reports its result.
class AdPlayer : MonoBehaviour
{
    public ShowOptions options;
    ShowResult result;
    float end;

    public void Play(ShowOptions options, ShowResult result)
    {
        this.options = options;
        this.result = result;
        end = Time.realtimeSinceStartup + Advertisement.adSeconds;
    }

    void Update()
    {
        if (options == null || Time.realtimeSinceStartup < end)
            return;
        ShowOptions done = options;
        options = null;
        done.resultCallback?.Invoke(result);
    }
}
