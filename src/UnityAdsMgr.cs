using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsMgr : MonoBehaviour {
    /// <summary>
    /// COUNT means no bonus and also sizes the per-type arrays, so new types go before it.
    /// </summary>
    public enum RewardType {
        LONGER_BOOST,
        DOUBLE_COINS,
        REVIVE,
        COUNT
    };

    // Take a look at these bonuses!
    // Editor lets you changed this
    public GameObject[] prefab = new GameObject[(int)RewardType.COUNT];

    // Have to run at least this much before we show an ad
    // Rises after each skipped reward video
    // Wont go lower than the intial values below
    private float initMinAdAssaultCount = 1f;
    private float initMaxAdAssaultCount = 5f;
    public float minAdAssaultCount = 1f;
    public float maxAdAssaultCount = 5f;

    private int elapsedAssaults;

    public static UnityAdsMgr s_instance = null;

    // used to determined the key and bonus
    private static string[] adKey = { "Key1416339545166", "Key1416339658895", "Key1416339674167" };
// Do not change order of RewardType or correspondence of description
    private static string[] description = { "#BONUS_BOOSTER_BOOSTER", "#BONUS_DOUBLE_COINS", "#BONUS_REVIVE" };

    // When between the above run attempts, what chance
    // of showing a video?
    public Vector2 adChance = new Vector2( 0f, 1f );

    // if skipped, on assault skipped increase attempts
    // and decrease chances by this factor.
    public float onSkipVideoFactor = 1.5f;

    public class WeightData {
        public int type;
        public float weight;

        public WeightData() { }

        public WeightData( int _type, float _weight ) {
            type = _type;
            weight = _weight;
        }
    }

    public WeightData[] perTypeAdChance = new WeightData[] {
        new WeightData(0, 2f ),
        new WeightData(1, 1.5f ),
        new WeightData(2, 1f)
    };

    private bool adPlaying;

    public static UnityAdsMgr instance {
        get {
            ForceInstance();
            return s_instance;
        }
    }

    // single
    public static void ForceInstance() {
        if ( s_instance != null )
            return;

        // First, try to find it
        s_instance = FindObjectOfType( typeof( UnityAdsMgr ) ) as UnityAdsMgr;
        // If we didn't find it, we have to generate a new one
        if ( s_instance == null ) {
            // The loaded copy survives scene loads, or it is destroyed if no component could be
            // attached.
            GameObject singleton = Instantiate( Resources.Load( "Prefabs/UnityAdsMgr" ) ) as GameObject;
            if ( singleton != null ) {
                // Try to get the component from the new object, but if it doesn't exist
                // then add it to the new object
                s_instance = singleton.GetComponent( typeof( UnityAdsMgr ) ) as UnityAdsMgr;
                if ( s_instance == null ) {
                    s_instance = singleton.AddComponent( typeof( UnityAdsMgr ) ) as UnityAdsMgr;
                }
                if ( s_instance == null ) {
                    Destroy( singleton );
                } else {
                    DontDestroyOnLoad( singleton );
                }
            }
            Debug.Log( "Could not locate an UnityAdsMgr object. UnityAdsMgr was Generated Automaticaly" );
        }
    }

    public void Initialize() {
        if ( !Advertisement.isSupported )
            return;
        Advertisement.allowPrecache = true;
        bool testMode = false;
        Advertisement.Initialize( "YOUR_UNITY_ADS_GAME_ID", testMode );
    }

    // Find and return the the current bonus prefab
    // NULL means no reward
    public GameObject GetBonusPrefab() {
        if ( currentBonus == RewardType.COUNT )
            return null;
        return prefab[(int)currentBonus];
    }

    /// <summary>
    /// The key order must follow RewardType, and an unknown key yields COUNT.
    /// </summary>
    public static RewardType Reward2Bonus( string key ) {
        for ( int i = 0;i < adKey.Length;i++ )
            if ( adKey[i] == key )
                return (RewardType)i;
        return RewardType.COUNT;
    }

    /// <summary>
    /// Call this only while a bonus is set, because COUNT indexes past the end of description.
    /// </summary>
    public string GetDescription() {
        return LocMgr.GetText( description[(int)currentBonus] );
    }

    public bool IsAdPlaying() {
        return adPlaying;
    }

    public IEnumerator WaitForAd() {
        while ( Advertisement.isShowing )
            yield return 0;
    }

    private RewardType currentBonus = RewardType.COUNT;

    public RewardType GetCurrentBonus() {
        return currentBonus;
    }

    public bool DoubleCoins() {
        return currentBonus == RewardType.DOUBLE_COINS;
    }

    public bool LongerBoosts() {
        return currentBonus == RewardType.LONGER_BOOST;
    }

    public bool Revive() {
        return currentBonus == RewardType.REVIVE;
    }

    public bool IsCurrentBonus() {
        return currentBonus != RewardType.COUNT;
    }

    void Awake() {
        // Serialized inspector values replace the field defaults before Awake, so these copies
        // become the floors used by OnShowVideo.
        initMinAdAssaultCount = minAdAssaultCount;
        initMaxAdAssaultCount = maxAdAssaultCount;
        InitWeightData( perTypeAdChance );
    }

    public void OnShowVideo() {
        // after showing a video, make it easier
        // to skip the next one
        float inv = 1f / onSkipVideoFactor;
        // Dividing by the factor undoes an earlier skip, for example 7.5 / 1.5 = 5, but never
        // drops below the Awake values.
        minAdAssaultCount *= inv;
        if ( minAdAssaultCount < initMinAdAssaultCount )
            minAdAssaultCount = initMinAdAssaultCount;
        maxAdAssaultCount *= inv;
        if ( maxAdAssaultCount < initMaxAdAssaultCount )
            maxAdAssaultCount = initMaxAdAssaultCount;
    }

    public void OnSkipVideo() {
        // after skipped video, make it more likely we see one again
        minAdAssaultCount = Mathf.Max( 1f, minAdAssaultCount * onSkipVideoFactor );
        maxAdAssaultCount *= onSkipVideoFactor;
    }

    public bool OnAssault() {

        // Any bonus from the previous attempt is dropped before deciding on a new ad.
        currentBonus = RewardType.COUNT;

        // min number assults before ever going to
        // try and show an ad (this is a min so the chance
        // for gaps keeps increasing until we do see one).
        if ( elapsedAssaults < minAdAssaultCount ) {
            elapsedAssaults += 1;
            return false;
        }

        float min_max;
        // Equal bounds skip the ramp and use the full adChance.y.
        if ( minAdAssaultCount == maxAdAssaultCount ) {
            // just in case...
            min_max = 1f;
        } else {
            // This maps elapsedAssaults from min..max onto 0..1. With min 1, max 5 and adChance
            // (0, 1), three elapsed attempts give t = 0.5 and a 50% chance.
            min_max = Mathf.InverseLerp( minAdAssaultCount, maxAdAssaultCount, elapsedAssaults );
            min_max = Mathf.Clamp01( min_max );
        }
        // in between min_max, lerp the chance of seeing the vid
        float chance = Mathf.Lerp( adChance.x, adChance.y, min_max );
        // random try
        float r = Random.Range( 0f, 1f );
        if ( r <= chance ) {
            // try and reset attempts back to 0 for next vid
            elapsedAssaults = 0;
            return true;
        }
        // no avid seen so continue to increment attempts by 1
        elapsedAssaults++;
        return false;
    }

    // Will this bonus be given next level?
    // Cleared in OnVictory
    public void ClearBonus() {
        currentBonus = RewardType.COUNT;
    }

    public bool AdReady() {
        return Advertisement.isReady( "rewardedVideoZone" );
    }

    // Called after OnAssault is true
    public bool OnAd() {
        if ( AdReady() ) {
            Debug.Log( "Showing ad rewardedVideoZone" );
            // This stays true until OnAdEnd runs from the show callback.
            adPlaying = true;
            Advertisement.Show( "rewardedVideoZone", new ShowOptions {
                pause = true,
                resultCallback = result => {
                    // The result goes through the singleton, so the callback still lands if this
                    // object is not the kept instance.
                    if ( instance != null )
                        instance.OnAdEnd( result );
                }
            } );
            return true;
        }
        Debug.Log( "Ad rewardedVideoZone no ready" );
        return false;
    }

    public void OnAdEnd( ShowResult result ) {
        Debug.Log( "OnAdEnd: " + result );
        adPlaying = false;
        switch ( result ) {
        case ShowResult.Finished:
            // give the player the selected bonus
            // register that they saw the ad
            elapsedAssaults = 0;
            OnBonus();
            break;
        // A failed show leaves elapsedAssaults as it is, while a skip restarts the count.
        case ShowResult.Failed:
            Debug.Log( "Ad failed. No bonus" );
            currentBonus = RewardType.COUNT;
            break;
        case ShowResult.Skipped:
            Debug.Log( "Ad skipped. No bonus" );
            currentBonus = RewardType.COUNT;
            elapsedAssaults = 0;
            break;
        }
    }

    // Picks between one of the current reward bonueses
    // Called after OnAdEnd
    public void OnBonus() {
        currentBonus = (RewardType)ComputeBonus();
        Debug.Log( "OnBonus: " + currentBonus );
    }

    /// <summary>
    /// Runs once from Awake and rewrites weights in place into descending lower thresholds, so a
    /// second call would scramble them. With 2, 1.5, 1 the total is 4.5, the shares are 0.444,
    /// 0.333 and 0.222, and the stored thresholds become 0.556, 0.222 and 0.
    /// </summary>
    void InitWeightData( WeightData[] data ) {
        // NOTE: Should pass some extra params for doing different methods of selection
        // but this is all we need right now
        if ( data.Length <= 0 )
            return;

        // normalize the incoming weights and then assign the cumulative upper bounds for each
        int i;
        float total = 0f;
        for ( i = 0;i < data.Length;i++ ) {
            total += data[i].weight;
        }
        float at = 1f;
        for ( i = 0;i < data.Length;i++ ) {
            data[i].weight /= total;
            at -= data[i].weight;
            data[i].weight = at;
        }
    }

    /// <summary>
    /// Returns the first index whose threshold r reaches. With the thresholds above, r ≥ 0.556
    /// gives 0, r ≥ 0.222 gives 1, and anything lower falls to the last index, whose own threshold
    /// is never read. This is the array index, not data[i].type.
    /// </summary>
    int DoComputeWeightDataIndex( WeightData[] data ) {
        float r = Random.Range( 0f, 1f );
        int i;
        int c = data.Length - 1;
        for ( i = 0;i < c;i++ ) {
            if ( r >= data[i].weight )
                return i;
        }
        return c;
    }

    /// <summary>
    /// The index is cast straight to RewardType, so perTypeAdChance must stay in enum order. REVIVE
    /// is always valid, so only ten draws of the other two can reach the fallback.
    /// </summary>
    int ComputeBonus() {
        // it's possible to have an invalid bonus result
        // so keep trying for some iterations before
        // giving up and reporting revive
        int iters = 10;

        int bonus;
        do {
            iters--;
            if ( iters < 0 )
                return (int)RewardType.REVIVE;
            bonus = DoComputeWeightDataIndex( perTypeAdChance );
        } while ( !ValidBonus( bonus ) );
        return bonus;
    }

    /// <summary>
    /// Double coins is offered only below a 2x multiplier, and longer boosts only when the profile
    /// owns at least one booster.
    /// </summary>
    bool ValidBonus( int bonus ) {
        switch ( (RewardType)( bonus ) ) {
        case RewardType.DOUBLE_COINS:
            return SaveData.instance.GetGoldMultiplier() < 2;
        case RewardType.LONGER_BOOST:
            return SaveData.instance.CurrentProfile().ComputeTotalBoosterCount() > 0;
        default:
            return true;
        }
    }
}
