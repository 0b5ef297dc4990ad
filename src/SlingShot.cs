/*
 * Runs a drag-to-aim slingshot as a state machine that Update steps through each frame:
 * INITIALIZE, UNLOADED, LOADING, LOADED, AIMING_START/AIMING, RELEASED, plus KINEMATIC for aiming
 * that follows a given transform. Pointer input from InputMgr reaches Grab and Drag, which project
 * it onto the z = 0 plane; OnDrag keeps the basket within fMaxSlingshotLength of the center.
 * OnSlingshotRelease records the pull vector and its length, UpdateSwing damps the basket back,
 * and LaunchBall turns that length into a launch speed through ComputeLaunchFactor. Rocks come
 * from the scene's rock manager and ride the basket as kinematic bodies until launch. While
 * aiming, UpdateLine predicts the flight into a LineRenderer, and a per-shot heat value past
 * overHeat makes later rocks come from fakeRocks.
 */
using System;

using UnityEngine;
using System.Collections;

/// <summary>
/// Awake publishes the component in the static instance field; CheckInputHitPoint and
/// StartKinematic go through that field rather than through this.
/// </summary>
[Serializable]
public class SlingShot : MonoBehaviour {

    /// ############################ Instspector Attributes #####################

    public Transform vSlingshotCenter; // the center of the rotation
    /// <summary>
    /// Start sets this to the object named SlingshotCenter, the same object vSlingshotCenter points
    /// to; OnNewRock places each new rock at its position before tweening it to the basket.
    /// </summary>
    GameObject pSlingshotObj; // the slingshot ball that the rock will stick on
    
    /// <summary>
    /// Cached basket transform, set in Start; every position and rotation change of the basket in
    /// this class goes through it.
    /// </summary>
    [HideInInspector]
    public Transform trans;
    /// <summary>
    /// Non-null exactly while a drag is in progress: Grab, UpdateOnInput, UpdateOnRelease,
    /// IsDragging and OnInvaded use it as the dragging flag, and OnSlingshotRelease clears it.
    /// </summary>
    Transform grabbed; // the selected part of the slingshot
    /// <summary>
    /// World Euler angles taken in Start; UpdateSwing snaps the basket back to them when the swing
    /// ends.
    /// </summary>
    Vector3 initRotation;
    // swing
    public float fSwingTime = 0.25f; // the time needed to swing the slingshot
    /// <summary>
    /// UpdateSwing uses cos(t * PI * fSwingCount) for t from 0 to 1, so the default 3.0 gives one
    /// and a half cosine periods while the amplitude shrinks linearly to zero.
    /// </summary>
    public float fSwingCount = 3.0f; // the amount of swings the arm is going to do before it stops
    /// <summary>
    /// Base speed multiplier: the launch speed is 6 * ComputeLaunchFactor(pull) * fRockLaunchSpeed
    /// * the range upgrade, then passed to Rock.ProcessLaunchSpeed.
    /// </summary>
    float fRockLaunchSpeed = 6.0f; // the speed of the rock when the slingshot is released
    public float fMaxSlingshotLength = 10.0f; // the max allowed length of the slingshot
    public float fLoadingTime = 0.05f;  // rock loading time (until the next rock appears inside the slingshot)

    /// <summary>
    /// Stays ROCK_TYPE_COUNT until SetRockType is called; GetRockType returns it whenever
    /// randomRock is false and no overheat rocks are pending.
    /// </summary>
    Rock.RockType rockType = Rock.RockType.ROCK_TYPE_COUNT;
    /// <summary>
    /// When true, GetRockType draws a type with the integer Random.Range, whose upper bound
    /// ROCK_TYPE_COUNT is exclusive.
    /// </summary>
    public bool randomRock;

	/// <summary>
	/// Pool that GetRockType draws from, one rock per call, while overheatCount is positive.
	/// </summary>
	[System.NonSerialized]
	public static Rock.RockType[] fakeRocks = { Rock.RockType.EGG, Rock.RockType.BALL, Rock.RockType.CAKE, Rock.RockType.TOMATOE };
	
    /// <summary>
    /// Cleared by Lock and set again by OnSlingshotRelease unless stickyBall is on; the Fortress is
    /// only told to reload while both this and reloadEnabled are true.
    /// </summary>
    [HideInInspector]
    public bool canBeReloaded = true;
    /// <summary>
    /// Read once per frame by Update to choose the update step; the INITIALIZE start makes the
    /// first unpaused frame call Initialize.
    /// </summary>
    [HideInInspector]
    public SlingshotState slingshotState = SlingshotState.INITIALIZE;
    /// <summary>
    /// Rigidbody of the loaded rock; while it is kinematic, UpdateRockPosition pins it to the
    /// basket, and LaunchBall clears it after adding torque.
    /// </summary>
    [HideInInspector]
    public Rigidbody pNewRockBody;
    Rock pRock; // the currently active rock
    /// <summary>
    /// Added as torque once at launch and then reset to zero, so a value set for one shot does not
    /// carry into the next.
    /// </summary>
    public Vector3 rockTorque = Vector3.zero;

    /// <summary>
    /// World vector from the basket to the center, taken at release (and during continuous-focus
    /// drags); its direction is the launch direction and its xy length becomes maxSwingAmplitude.
    /// </summary>
    public Vector3 vSwingAxis;
    /// <summary>
    /// Same vector in local space; UpdateSwing moves the basket's localPosition along it.
    /// </summary>
    public Vector3 vSwingLocalAxis;
  
    /// <summary>
    /// World basket position from Start, taken before the basket is moved onto the center;
    /// OnNewRock tweens each rock to this point.
    /// </summary>
    [HideInInspector]
    public Vector3 basketInitPos;

    /// <summary>
    /// Added to the pointer in OnDrag so that the first touch counts as a touch at initDragPos; z
    /// is zeroed in OnGrab to keep the drag in the xy plane.
    /// </summary>
    Vector3 dragOffset = new Vector3(0, 0, 0);
    Vector3 initDragOffset = new Vector3(0, 0, 0);
    /// <summary>
    /// Time.time of the last release; UpdateSwing divides the elapsed time by fSwingTime to get its
    /// 0..1 progress.
    /// </summary>
    float releaseTime;
    float maxSwingAmplitude;
    Rock pNewRock;
    bool bLaunchBall;
    float startLoadingTime;
    int swingState;
    /// <summary>
    /// Local Euler angles from Start; during the second half of the swing UpdateSwing lerps the
    /// basket back toward them.
    /// </summary>
    Vector3 basketInitRot;

    // auto focus
    public AutoFocusMode autoFocusEnabled = AutoFocusMode.ONE_SHOT;
    public float autoFocusSmoothness = 0.5f;
    /// <summary>
    /// Length of the ramp after a grab during which continuous focus scales both its smoothing time
    /// and its maximum camera speed up from zero, so the camera starts still and gains speed.
    /// </summary>
    public float dragFocusMaxTimer = 1.0f;
    public float autoFocusMaxVelocity = 50.0f;
    /// <summary>
    /// Number of straight steps in the ground probe that continuous focus runs each drag frame.
    /// </summary>
    public int autoFocusSampleCount = 5;
    float dragFocusTime;
    float focusError;
    /// <summary>
    /// SmoothDamp velocity state, kept between frames so the camera motion stays continuous.
    /// </summary>
    Vector3 autoFocusVelocity = Vector3.zero;

    /// <summary>
    /// Counter appended to the name of each rock accepted by OnNewRock; it is static, so all
    /// instances share it.
    /// </summary>
    [System.NonSerialized]
    static int g_uRockUID = 0;
    
    // slingshot ------------------------------------------
    [System.NonSerialized]
    public static SlingShot instance;

    /// <summary>
    /// Looked up by object name in Start and again in OnGrab if still missing; played when a grab
    /// starts and stopped on release.
    /// </summary>
    MultiAudioSource slingShotChargeMgr;

    // trajectory line
    public int drawSampleCount = 30;
    /// <summary>
    /// Despite the names, UpdateLine uses minDrawTime at zero launch factor and maxDrawTime at full
    /// pull, so with the defaults a stronger pull previews a shorter flight.
    /// </summary>
    public float minDrawTime = 3.0f;
    public float maxDrawTime = 0.75f;
    public Material drawMaterial;
    /// <summary>
    /// Fade value sent as x of the material's _Data vector: UpdateLine sets it to 1 while aiming
    /// and lowers it with lineTimeLeft afterwards.
    /// </summary>
    public float drawMaterialAlpha;
    /// <summary>
    /// Added to every trajectory vertex; its z becomes the depth of the whole line, because the
    /// simulated points have z = 0.
    /// </summary>
    public Vector3 drawOffset = new Vector3(0, -0.1f, 0.5f);
    public Color drawStartColor = Color.white;
    public Color drawEndColor = Color.red;
    public float lineStartWidth = 0.25f;
    public float lineEndWidth = 0.25f;
    public float drawPanSpeed = 1.0f;
    public float drawTiling = 1.0f;
    LineRenderer line;
    /// <summary>
    /// Set to lineMaxTimeLeft on release; in the idle states UpdateLine counts it down, and below
    /// zero clears the line's vertices.
    /// </summary>
    float lineTimeLeft;
    /// <summary>
    /// Vertex count last given to the LineRenderer, so SetVertexCount is only called when the count
    /// changes.
    /// </summary>
    int lineDrawSampleCount;
    public float lineMaxTimeLeft = 2.0f;

    SphereCollider colSphere;
    /// <summary>
    /// Collider radius after the small-screen enlargement in Start; UpdateColSphereRadius always
    /// scales from this base, not from the current radius.
    /// </summary>
    float initColSphereRadius = 1.0f;
    /// <summary>
    /// Last camera z used for the collider size; the radius is only recomputed when the depth
    /// differs from this value.
    /// </summary>
    float lastCamDepth = -1.0f;
    float dampFactor = 1.0f;
    Vector2 prevHitPoint = new Vector2(float.MaxValue, float.MaxValue);
    /// <summary>
    /// World point, fixed in the center's local frame, that OnGrab maps the first touch onto when
    /// drag offset is on.
    /// </summary>
    Vector3 initDragPos;
    /// <summary>
    /// Squared pointer distance from the center on the previous drag frame; OnGrab sets it to
    /// float.MinValue so that the first comparison in OnDrag cannot pass.
    /// </summary>
    float prevDist = float.MinValue;
    bool reloadEnabled = true;
    /// <summary>
    /// While true, LaunchBall does nothing and a release does not make reloading possible again;
    /// UpdateSwing clears it when the swing ends.
    /// </summary>
    [HideInInspector]
    public bool stickyBall;
    /// <summary>
    /// Lets LaunchBall fire even when InputMgr.attackEnabled is false; a launch consumes it.
    /// </summary>
    [HideInInspector]
    public bool forceLaunchBall;

    // heat
    float overheatMsgVisible;
    /// <summary>
    /// Number of upcoming rocks that GetRockType takes from fakeRocks instead.
    /// </summary>
    int overheatCount;
    /// <summary>
    /// Set by the first launch that pushes heat above overHeat; each further overheated launch
    /// while it is set adds one to overheatCount, and a launch below the threshold clears it.
    /// </summary>
    bool overheatWarning;
    public bool heatEnabled = true;
    public float maxHeat = 1.0f;
    public float overHeat = 0.8f;
    public float currentHeat;
    public float perRockHeat = 0.25f;
    public float cooldownFactor = 0.25f;
    /// <summary>
    /// Time.time of the last launch; it starts at 0, so the first shot cools by all the time since
    /// startup, which Clamp01 limits.
    /// </summary>
    float lastRockTime;
    /// <summary>
    /// Countdown started on release; when it runs out, or game speed is not positive, Update turns
    /// the back button on again.
    /// </summary>
    float time2EnableBackButton;
    /// <summary>
    /// Subtracted from the rock's collider radius to get the sideways offset of the wall-probe rays
    /// in UpdateLine.
    /// </summary>
    public float rockColRadiusOffset = 0.26f;
	
	/// <summary>
	/// Exponent used by ComputeLaunchFactor; float division makes it 0.8, so pull strength grows
	/// slightly faster than linearly at short pulls.
	/// </summary>
	float powFactor = 4f / 5;

    /// <summary>
    /// Transform that the basket follows in KINEMATIC state, set by StartKinematic.
    /// </summary>
    Transform kineTrans;
    /// <summary>
    /// -1 means idle; Lock starts it, OnNewRock cancels it, and if it runs out first
    /// UpdateSafetyReloadTimer activates a rock of safetyRockType.
    /// </summary>
    float safetyReloadTimer = -1;
    Rock.RockType safetyRockType = Rock.RockType.ROCK_TYPE_COUNT;

    //------------------------------------------------------------------------------------
    public virtual GameObject GetRock()
    {
        // Expects a loaded rock: with pNewRock null the property access throws.
        return pNewRock.gameObject;
    }
    //------------------------------------------------------------------------------------
    public virtual void Awake()
    {
        // The last instance to wake becomes the shared one.
        instance = this;
        // startup
        canBeReloaded = true;

        // draw
        if (drawSampleCount > 0)
        {
            // The line starts with no vertices and only gets them in UpdateLine while aiming; with
            // drawSampleCount at zero no LineRenderer is added at all.
            line = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
            // Without an assigned material, one is built on the Particles/Additive shader found by
            // name.
            line.material = drawMaterial == null ? new Material(Shader.Find("Particles/Additive")) : drawMaterial;
            Color startColor = drawStartColor;
            startColor.a = 1;
            Color endColor = drawEndColor;
            // The end of the line is fully transparent, so the predicted path fades out along its
            // length.
            endColor.a = 0;
            line.SetColors(startColor, endColor);
            line.SetWidth(lineStartWidth, lineEndWidth);
            line.SetVertexCount(0);
            lineDrawSampleCount = 0;
        }
    }
    //------------------------------------------------------------------------------------
    public virtual void OnDestroy()
    {
        // Turns the back button on again in case the slingshot goes away mid-drag, and clears
        // instance only if it still points here so a newer instance is kept.
        if (GlobalObj.instance != null) GlobalObj.instance.DisableBackButton(false);
        if (instance == this) instance = null;
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateColSphereRadius()
    {
		// Maps the camera z into 0..1 through depth2SlinshotColScaleFactor with InverseLerp, which
		// clamps, then lerps between the two depthFactor2SlinshotColScale values; with a range of
		// 0..20 and depth 10 the factor is 0.5 and the radius gets the midpoint scale.
		if (InputMgr.instance != null)
		{
			Camera cam = InputMgr.instance.currentCam;
			if (cam)
			{
				float depth = cam.transform.position.z;
				// Skips the work while the camera depth is unchanged.
				if (depth != lastCamDepth)
				{
					lastCamDepth = depth;
				    var factor = Mathf.InverseLerp(ConstData.instance.depth2SlinshotColScaleFactor.x, ConstData.instance.depth2SlinshotColScaleFactor.y, depth);
					var scale = Mathf.Lerp(ConstData.instance.depthFactor2SlinshotColScale.x, ConstData.instance.depthFactor2SlinshotColScale.y, factor);
					colSphere.radius = initColSphereRadius * scale;
				}
			}
		}
	}
	//------------------------------------------------------------------------------------
	public virtual void Start () 
    {
        colSphere = gameObject.GetComponent(typeof(SphereCollider)) as SphereCollider;
		// The small-screen enlargement runs before initColSphereRadius is taken, so later depth
		// scaling starts from the larger radius.
		if (ConstData.instance.smallScreenMode && colSphere)
			colSphere.radius *= 1.15f;
 		if (colSphere) initColSphereRadius = colSphere.radius;
        trans = transform;
        initRotation =  trans.rotation.eulerAngles;
        GameObject pSlingShotChargeMgr = GameObject.Find("SlingShotChargeMgr");
        if (pSlingShotChargeMgr)
            slingShotChargeMgr = pSlingShotChargeMgr.GetComponent(typeof(MultiAudioSource)) as MultiAudioSource; 
        
        // Both this and vSlingshotCenter are looked up by name, so the scene must contain an
        // object named SlingshotCenter or Start throws on the next line.
        pSlingshotObj = GameObject.Find("SlingshotCenter");
        vSlingshotCenter = GameObject.Find("SlingshotCenter").transform;
        // Must run before the basket is moved onto the center just below, because rocks are later
        // tweened to this starting spot.
        basketInitPos = trans.position;
        basketInitRot = trans.localEulerAngles;
        
        trans.localPosition = vSlingshotCenter.localPosition;

        // Changing the pivot's transform after Start does not move this point.
        initDragPos = vSlingshotCenter.TransformPoint(new Vector3(-2.435f, -1.158f, 0.6453f));
    }
    //------------------------------------------------------------------------------------
    public virtual void Initialize()
    {
        // Moving to UNLOADED makes the next frames ask the Fortress for a rock through
        // UpdateUnloaded.
        slingshotState = SlingshotState.UNLOADED;
    }
    //------------------------------------------------------------------------------------
    public virtual bool DragOffsetEnabled()
    {
        // KINEMATIC turns the offset off so a scripted target is followed exactly.
        bool e = ConstData.instance.dragOffsetEnabled;
		if (e) 
			e = slingshotState != SlingshotState.KINEMATIC;
        return e;
	}
    //------------------------------------------------------------------------------------
    public virtual void OnGrab(Transform hitTransform, Vector3 hitPoint)
    {
        // The back button stays off for the whole drag; OnSlingshotRelease starts the timer that
        // turns it on again.
        if (GlobalObj.instance) GlobalObj.instance.DisableBackButton(true);
        // Restarts the ramp that continuous focus uses, so each new grab begins with the camera
        // still.
        dragFocusTime = dragFocusMaxTimer;
        slingshotState = SlingshotState.AIMING_START;
        grabbed = hitTransform;

        if (DragOffsetEnabled())
        {
            // Example: initDragPos (1, 2, 0.6) and a touch at (3, 2, 0) give an offset of (-2, 0,
            // 0) once z is dropped, so every later pointer position is shifted 2 units left.
            dragOffset = initDragPos - hitPoint; // map the hitPoint to the range of SlingshotCenter
            hitPoint = initDragPos; // hitPoint mapped
            dragOffset.z = 0;

            // reset the safety logics
            prevHitPoint = hitPoint;
            prevDist = float.MinValue;
        }

        if (!slingShotChargeMgr)
        {
            GameObject pSlingShotChargeMgr = GameObject.Find("SlingShotChargeMgr");
            if (pSlingShotChargeMgr)
                slingShotChargeMgr = pSlingShotChargeMgr.GetComponent(typeof(MultiAudioSource)) as MultiAudioSource;
        }
        slingShotChargeMgr.Play();

        // ONE_SHOT sends one focus box when the grab starts; CONTINUOUS instead recomputes the
        // camera target on every drag frame in OnDrag.
        if (autoFocusEnabled == AutoFocusMode.ONE_SHOT) FocusSlignshot(); // (140313)
    }
    //------------------------------------------------------------------------------------
    public virtual bool Grab()
    {
        // Returns true only when a new grab begins; when already grabbed it releases instead and
        // returns false.
        if (grabbed)
        {
            OnSlingshotRelease();
        }
        else
        {
            if (Camera.main) // touch on screen to grab
            {
                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(InputMgr.instance.SlingshotInputPosition());
                // Only colliders on the handles layer count as a direct hit.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << GlobalObj.instance.handlesLayer)) // check whether the catapult is hit
                {
                    OnGrab(hit.transform, hit.point);
                    return true;
                }
                else // acknowledge *really* nearby clicks as well
                {
                    // A miss still grabs if the ray's point on the z = 0 plane passes
                    // CheckInputHitPoint; the grab then acts on the basket itself.
                    float distance = 10000;
                    Plane p = new Plane(new Vector3(0, 0, -1), new Vector3(0, 0, 0));
                    p.Raycast(ray, out distance);
                    Vector3 hitOnScreen = ray.GetPoint(distance);
                    if (CheckInputHitPoint(hitOnScreen))
                    {
                        OnGrab(trans, hitOnScreen);
                        return true;
                    }
                }
            }
        }
        return false;
    }
    //------------------------------------------------------------------------------------
    public virtual void FocusSlignshot() // (140313)
    {
		// Does nothing while input handlers are off or auto focus is DISABLED.
		if (InputMgr.instance.handlersEnabled)
	        if (autoFocusEnabled != AutoFocusMode.DISABLED)
            	ForceFocusSlignshot();
    }
    //------------------------------------------------------------------------------------
    public virtual void ForceFocusSlignshot()
    {
        // Sizes a camera box for the longest shot: full pull (launch factor 1) at 45 degrees up
        // and to the left, reaching the fortress height, from its landing x to just past the
        // slingshot's reach, clamped to the scene bounds.
        float depth = Fortress.instance.GetPos().y;
        // A negative maxSlingshotRangeOverride means no override, and the profile's SLINGSHOT_RANGE_MULT upgrade
        // is used instead.
        var rangeMult = SceneDefs.instance.maxSlingshotRangeOverride < 0 ? Profile.GetData(Profile.Improvement.SLINGSHOT_RANGE_MULT) : SceneDefs.instance.maxSlingshotRangeOverride;
        float computedMaxLength = 6 * ComputeLaunchFactor(fMaxSlingshotLength);
        float speed = computedMaxLength * fRockLaunchSpeed * rangeMult;
        // With fRockLaunchSpeed 6 and a multiplier of 1 the speed is 36, so each component is
        // about 25.5.
        Vector2 velo = new Vector2(-1, 1).normalized * speed;
        float coordtime = Arrow.PredictTime2Height(depth, vSlingshotCenter.position.y, velo.y, false, Physics.gravity.y);
        float maxHeight = Arrow.PredictMaxHeight(velo.y, Physics.gravity.y);
        float travel = velo.x * coordtime;
        // Margins of 10 units left of the landing point and 4 units below the fortress height; the
        // top adds the shot's peak height to the center's height.
        Vector2 min = new Vector2(vSlingshotCenter.position.x + travel - 10, depth - 4);
        Vector2 max = new Vector2(vSlingshotCenter.position.x + fMaxSlingshotLength + 1, vSlingshotCenter.position.y + maxHeight);
        min.x = Mathf.Max(min.x, SceneDefs.instance.vMinScene.x);
        min.y = Mathf.Max(min.y, SceneDefs.instance.vMinScene.y);
        max.x = Mathf.Min(max.x, SceneDefs.instance.vMaxScene.x);
        max.y = Mathf.Min(max.y, SceneDefs.instance.vMaxScene.y);
        // In CONTINUOUS mode the box is added with that flag set, so InputMgr can treat it as
        // continuous.
        InputMgr.instance.AddFocusAABox(trans.position, min, max, InputMgr.instance.focusAABoxTime, false, autoFocusEnabled == AutoFocusMode.CONTINUOUS); // add focus AABox
    }
    //------------------------------------------------------------------------------------
    public virtual void OnDrag(Vector3 hitPoint)
    {
        // Kept before the offset is added, because the rebasing test below works on the real
        // pointer position.
        Vector3 rawHitPoint = hitPoint;
        Vector3 origin;
        Vector3 dir;
        float length;
        Vector3 mapped;
        float dragSpeed;
        float factor;
                
        // Both branches clamp the target to a circle of fMaxSlingshotLength around the center;
        // this one also shifts by dragOffset and may rebase it.
        if (DragOffsetEnabled())
        {            
            hitPoint += dragOffset;
            origin = new Vector3(vSlingshotCenter.position.x, vSlingshotCenter.position.y, 0);
            dir = hitPoint - origin;            
            // Example: center (0, 0), shifted pointer (12, 5), length 13 clamped to 10, target
            // about (9.23, 3.85).
            length = Mathf.Clamp(dir.magnitude, 0, fMaxSlingshotLength);
            mapped = origin + dir.normalized * length;
            dragSpeed = (grabbed.position - mapped).sqrMagnitude; 
            // Smoothing: a gap of 0.05 units or less (squared 0.0025) moves the basket a third of
            // the way per call, a gap of 0.5 or more (squared 0.25) jumps all the way, with a
            // linear blend in between.
            factor = Mathf.Clamp01(Mathf.InverseLerp(0.0025f, 0.25f, dragSpeed));
            grabbed.position = Vector3.Lerp(grabbed.position, mapped, Mathf.Lerp(0.33f, 1.0f, factor));

            // Converting to Vector2 drops z, so only xy distance is compared.
            Vector2 dist = vSlingshotCenter.position - rawHitPoint;
            float newDist = dist.sqrMagnitude;
            // While the pointer is within about 9.75 units (squared 95) of the center and coming
            // closer than last frame, the offset is reset so the pointer's current spot maps to
            // where the basket is now, and the basket does not jump toward the center.
            if (!(newDist >= 95.0f) && newDist < prevDist)
            {
                dragOffset = grabbed.position - rawHitPoint;
            }
            prevDist = newDist;

        }
        else
		{
			// Here the offset is only used in CONTINUOUS mode; ResetAutoFocusCounters sets it back
			// to zero on release in that mode.
			if (autoFocusEnabled == AutoFocusMode.CONTINUOUS) hitPoint += dragOffset; // (140314)
            origin = new Vector3(vSlingshotCenter.position.x, vSlingshotCenter.position.y, 0);
            dir = hitPoint - origin;
            length = Mathf.Clamp(dir.magnitude, 0, fMaxSlingshotLength);
            mapped = origin + dir.normalized * length;
            dragSpeed = (grabbed.position - mapped).sqrMagnitude;
            factor = Mathf.Clamp01(Mathf.InverseLerp(0.0025f, 0.25f, dragSpeed));
            grabbed.position = Vector3.Lerp(grabbed.position, mapped, Mathf.Lerp(0.33f, 1.0f, factor));
        }

        // Continuous focus: rebuilds the release state from the current pull, probes the flight
        // for ground, then moves the camera toward a box around the shot.
        if (InputMgr.instance.handlersEnabled)
            if (autoFocusEnabled == AutoFocusMode.CONTINUOUS)
            {
                float factor2;
                if (dragFocusTime > 0)
                {
                    dragFocusTime -= Time.deltaTime;
                    // Example: with dragFocusMaxTimer 1, after 0.25 s the timer reads 0.75 and the
                    // factor is 0.25.
                    factor2 = 1 - Mathf.Clamp01(dragFocusTime / dragFocusMaxTimer);
                }
                else factor2 = 1.0f;
                float depth = Fortress.instance.GetPos().y;
                // These are the same fields OnSlingshotRelease sets, overwritten here on every
                // frame; the release overwrites them again.
                vSwingAxis = vSlingshotCenter.position - trans.position;
                vSwingLocalAxis = vSlingshotCenter.localPosition - trans.localPosition;
                swingState = 0;
                maxSwingAmplitude = new Vector2(vSwingAxis.x, vSwingAxis.y).magnitude;
                float computedLength = ComputeLaunchFactor(maxSwingAmplitude);
                float computedMaxLength = 6 * computedLength;
                // Same speed formula as LaunchBall, so the focus matches the shot that would fire
                // now.
                float speed = computedMaxLength * fRockLaunchSpeed * Profile.GetData(Profile.Improvement.SLINGSHOT_RANGE_MULT);
                speed = Rock.ProcessLaunchSpeed(speed, pNewRock == null ? rockType : pNewRock.rockType);
                // x is negated and then stepped with a minus sign below, so each probe step still
                // moves along vSwingAxis; wind is also applied with a minus sign.
                Vector3 velo = new Vector3(vSwingAxis.x * -1, vSwingAxis.y, 0).normalized;
                velo *= speed;
                float coordtime = 0;
                float maxCoordTime = Mathf.Lerp(minDrawTime, maxDrawTime, computedLength) * Profile.GetData(Profile.Improvement.TRACE_LENGTH_MULT);
                float timeDelta = maxCoordTime / autoFocusSampleCount;
                int i;
                Vector3 nextPos = Vector3.zero;
                Vector3 pos = vSlingshotCenter.position;
                Vector2 step;
                RaycastHit hitGround = new RaycastHit();
                bool gotHit = false;
                // Straight-line steps of maxCoordTime / autoFocusSampleCount, stopping at the
                // first step whose ray hits the ground layer.
                for (i = 0; i < autoFocusSampleCount; i++)
                {
                    coordtime += timeDelta;
                    nextPos.x = pos.x - velo.x * timeDelta;
                    nextPos.y = pos.y + velo.y * timeDelta;
                    nextPos.z = 0;
                    step = nextPos - pos;
                    Debug.DrawLine(nextPos, pos, Color.green);
                    if (Physics.Raycast(pos, step, out hitGround, step.magnitude, 1 << GlobalObj.instance.groundLayer)) // hits ground
                    {
                        gotHit = true;
                        break;
                    }
                    if (SceneDefs.instance.windForce != 0) velo.x -= SceneDefs.instance.windForce * timeDelta;
                    velo.y += Physics.gravity.y * timeDelta;
                    pos = nextPos;
                }
                // The box is sized from a 45 degree shot at the current speed, not from the aimed
                // direction.
                Vector2 veloDir = new Vector2(-1, 1).normalized * speed;
                coordtime = Arrow.PredictTime2Height(depth, vSlingshotCenter.position.y, veloDir.y, false, Physics.gravity.y);
                float maxHeight = Arrow.PredictMaxHeight(veloDir.y, Physics.gravity.y);
                float travel = veloDir.x * coordtime;
                float lPos = vSlingshotCenter.position.x + travel; // left
                // After a ground hit, the left edge moves no further left than the hit point.
                if (gotHit) lPos = Mathf.Max(lPos, hitGround.point.x);
                Vector2 min = new Vector2(lPos - 10, depth - 4);
                Vector2 max = new Vector2(vSlingshotCenter.position.x + fMaxSlingshotLength + 1, vSlingshotCenter.position.y + maxHeight);
                min.x = Mathf.Max(min.x, SceneDefs.instance.vMinScene.x);
                min.y = Mathf.Max(min.y, SceneDefs.instance.vMinScene.y);
                max.x = Mathf.Min(max.x, SceneDefs.instance.vMaxScene.x);
                max.y = Mathf.Min(max.y, SceneDefs.instance.vMaxScene.y);
                // Only asks InputMgr for the box's camera position; the camera is moved by the
                // smoothed call below.
                Vector3 targetPos = InputMgr.instance.ComputeAddFocusAABox(trans.position, min, max, false, true);
                Vector3 crntPos = InputMgr.instance.currentCam.transform.position;
                Debug.Log("Factor: " + factor2);
                // Both the smoothing time and the maximum speed are scaled by the ramp factor, so
                // at factor 0 the camera does not move.
                targetPos = Vector3.SmoothDamp(crntPos, targetPos, ref autoFocusVelocity, autoFocusSmoothness * factor2, autoFocusMaxVelocity * factor2);
                InputMgr.instance.SetInputCamPosEx(targetPos);
            }
    }
    //------------------------------------------------------------------------------------
    public virtual bool Drag()
    {
        // Projects the pointer onto the z = 0 plane; returns false without a main camera or when
        // the ray does not reach that plane.
        if (Camera.main)
        {
            Ray ray = Camera.main.ScreenPointToRay(InputMgr.instance.SlingshotInputPosition());
            Plane hitPlane = new Plane(new Vector3(0, 0, -1), Vector3.zero);
            float distance = 100;
            if (hitPlane.Raycast(ray, out distance)) // trick
            {
                OnDrag(ray.GetPoint(distance));
                return true;
            }
        }
        return false;
    }
    //------------------------------------------------------------------------------------
    public virtual void ResetAutoFocusCounters() // (140313)
    {
        // In CONTINUOUS mode this also switches off the shared dragOffsetEnabled setting, which
        // affects every later grab and not just the next one.
        if (autoFocusEnabled == AutoFocusMode.CONTINUOUS)
        {
            focusError = 0;
            ConstData.instance.dragOffsetEnabled = false;
            dragOffset = Vector3.zero;
        }
    }
    //------------------------------------------------------------------------------------
    public virtual bool IsDragging()
    {
        return grabbed != null;
    }
    //------------------------------------------------------------------------------------
    public virtual void OnSlingshotRelease()
    {
        // Runs first so dragOffset is cleared before any later drag.
        ResetAutoFocusCounters(); // (140313)

        slingshotState = SlingshotState.RELEASED;

        Rock rockScript;
        // Lets the rock react to the release; the launch itself waits for UpdateSwing.
        if (pNewRock != null)
        {
            rockScript = (Rock)pNewRock.gameObject.GetComponentInChildren(typeof(Rock));
            if (rockScript) rockScript.StartReleased();
        }

        
        releaseTime = Time.time;
        // Taken after the last drag update, so the swing and launch use the basket's final
        // position.
        vSwingAxis = vSlingshotCenter.position - trans.position;
        vSwingLocalAxis = vSlingshotCenter.localPosition - trans.localPosition;

        swingState = 0;
        maxSwingAmplitude = new Vector2(vSwingAxis.x, vSwingAxis.y).magnitude;

        // Only a charge sound still playing is swapped for the release sound. Example: a pull of 5
        // with a maximum of 10 plays it at Lerp(0.1, 1, 0.5) = 0.55.
        if (slingShotChargeMgr.audio.isPlaying)
        {
            slingShotChargeMgr.audio.Stop();
            float val = Mathf.Lerp(0.1f, 1f, maxSwingAmplitude / fMaxSlingshotLength);
            AudioMgr.instance.PlayClipEx(SoundType.SLINGSHOT_RELEASE, val, AudioMgr.soundFrameDelay);
        }

        // The whoosh is only played above 55% of the maximum pull; a full pull of 10 gives (10 -
        // 5.5) / 10 = 0.45.
        if (maxSwingAmplitude > fMaxSlingshotLength * 0.55f)
        {
            float vol = (maxSwingAmplitude - fMaxSlingshotLength * 0.55f) / fMaxSlingshotLength;
            AudioMgr.instance.PlayClipEx(SoundType.SLINGSHOT_WHOSH, vol, AudioMgr.soundFrameDelay);
        }

        // Clearing grabbed ends the drag for IsDragging and UpdateOnInput, so the next press
        // starts a new grab.
        grabbed = null;

        time2EnableBackButton = maxTime2EnableBackButton;

        // With stickyBall on, the rock stays and no reload is requested.
        if (!stickyBall)
        {
            canBeReloaded = true;
            Fortress.instance.OnSlingshotReadyToReload();
        }

        // Starts the fade that UpdateLine runs once the state leaves RELEASED.
        lineTimeLeft = lineMaxTimeLeft;
    }
    //------------------------------------------------------------------------------------
    public virtual bool CanBeReloaded()
    {
        // Both the per-shot flag and the external EnableReload switch must be on.
        bool b = canBeReloaded;
        if (b) 
            b = reloadEnabled;
        return b;
    }
    //------------------------------------------------------------------------------------
    public virtual void EnableReload(bool b)
    {
        // Acts only on a change; turning reload on tells the Fortress at once if a reload is
        // already allowed.
        if (b != reloadEnabled)
        {
            reloadEnabled = b;
            if (reloadEnabled && canBeReloaded) Fortress.instance.OnSlingshotReadyToReload();
        }
    }
    //------------------------------------------------------------------------------------
    public virtual void LaunchBall()
    {
       // Fires only when attacks are allowed or forceLaunchBall is set, and never while stickyBall
       // is on.
       if (InputMgr.instance.attackEnabled || forceLaunchBall)
        if (!stickyBall)
        {
            forceLaunchBall = false;
            Rock rock = pNewRock;
            if (rock)
            {
              // Example: a pull of 5 with a maximum of 10 gives 0.5^0.8, about 0.574, times 6 is
              // about 3.45, and with fRockLaunchSpeed 6 and a multiplier of 1 a speed of about
              // 20.7.
              float computedMaxLength = 6 * ComputeLaunchFactor(maxSwingAmplitude);
              float speed = computedMaxLength * fRockLaunchSpeed * Profile.GetData(Profile.Improvement.SLINGSHOT_RANGE_MULT);
              speed = Rock.ProcessLaunchSpeed(speed, pNewRock == null ? rockType : pNewRock.rockType);
              // The rock flies along vSwingAxis, from the basket toward the center, opposite to
              // the pull.
              rock.Launch(new Vector3(vSwingAxis.x, vSwingAxis.y, 0).normalized * speed);
              pNewRockBody.AddTorque(rockTorque);
              rockTorque = Vector3.zero; // (131126)
              // Clearing the body ends the kinematic checks in UpdateSwing and Update, so the
              // launch happens only once.
              pNewRockBody = null;

              // A rock type mapped to Stat.COUNT has no profile stat; only the total rock count is
              // raised.
              Profile.Stat rockStat = Rock.rockTypeStat[(int)rock.rockType];
              if (rockStat != Profile.Stat.COUNT)
                  SaveData.instance.CurrentProfile().AddStat((int)rockStat, 1);
              SaveData.instance.AddRockTotalStat(1);

              pNewRock = null;

              if (heatEnabled)
              {
                  float time = Time.time;
                  float heat = perRockHeat;
                  // Harmless rocks add half the heat.
                  if (rock.Harmless()) heat *= 0.5f;
                  // Heat first cools by the time since the last shot times cooldownFactor, scaled
                  // by the GUNNER_OVERHEAT upgrade. The shot's heat is then added and the result
                  // clamped to 0..1. With the defaults (0.25 per rock, cooldown 0.25/s), four
                  // rocks fired at once reach 1.0, and heat drops by 0.25 for each second idle.
                  currentHeat = Mathf.Clamp01(currentHeat - (time - lastRockTime) * cooldownFactor * Profile.GetData(Profile.Improvement.GUNNER_OVERHEAT) + heat);
                  lastRockTime = time;
                  
                  // Each overheated shot starts the message coroutine; the second and later ones
                  // in a row add a fake rock to the queue GetRockType uses.
                  if (currentHeat > overHeat)
                  {
					  StartCoroutine_Auto(DoShowOverheat());
                      if (!overheatWarning) overheatWarning = true; else overheatCount ++;
                  }
                  else overheatWarning = false;
              }

            }
        }
    }
    //------------------------------------------------------------------------------------
    [System.NonSerialized]
    public static float maxTime2EnableBackButton = 0.66f;
    //------------------------------------------------------------------------------------
    public virtual void UpdateSwing()
    {
        // Damped cosine swing: at t = 0 the cosine is 1 and the basket sits at its release point,
        // then it swings through the center with an amplitude shrinking to zero at t = 1.
        float t = (Time.time - releaseTime) / fSwingTime;
        if (t < 1.0f)
        {
            // The rock is launched on the first frame the cosine goes negative; with the defaults
            // cos(3 PI t) first drops below zero after t = 1/6, about 0.042 s after release.
            float fSwingSpeed = Mathf.Cos(t * Mathf.PI * fSwingCount);
            if (pNewRockBody && pNewRockBody.isKinematic)
              if (fSwingSpeed < 0)
                LaunchBall();

            // vSwingLocalAxis points from the basket to the center, so subtracting it places the
            // basket on the pull side while the cosine is positive.
            Vector3 newPos = vSlingshotCenter.localPosition - vSwingLocalAxis.normalized * (1.0f - t) * maxSwingAmplitude * fSwingSpeed;
            trans.localPosition = newPos;

            // u is 0 for the first half of the swing and rises to 1 at the end, so the rotation
            // only starts to return halfway through.
            float u = Mathf.Clamp(t - 0.5f, 0, 1) * 2;

            // Each axis is blended from its current value on every frame, so the basket eases
            // toward basketInitRot rather than following a fixed curve.
            trans.localEulerAngles = new Vector3(Mathf.Lerp(trans.localEulerAngles.x, basketInitRot.x, u), trans.localEulerAngles.y, trans.localEulerAngles.z);
            trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, Mathf.Lerp(trans.localEulerAngles.y, basketInitRot.y, u), trans.localEulerAngles.z);
            trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, trans.localEulerAngles.y,  Mathf.Lerp(trans.localEulerAngles.z, basketInitRot.z, u));
        }
        else
        {
            // Launches here if the swing ended before a negative cosine was seen, for example
            // after a long frame.
            if (pNewRockBody && pNewRockBody.isKinematic)
                LaunchBall();
            
            trans.localPosition = vSlingshotCenter.localPosition;
            trans.rotation = Quaternion.Euler(initRotation); // back to original rotation
            
            // Goes back to LOADED if a sticky rock is still held, otherwise to UNLOADED so a
            // reload is requested.
            slingshotState = pNewRock == null ? SlingshotState.UNLOADED : SlingshotState.LOADED;
            startLoadingTime = Time.time;
            stickyBall = false; // reset
        }
    }
    //------------------------------------------------------------------------------------
    public virtual bool UpdateOnInput()
    {
        // Starts a grab when none is active, otherwise continues the drag.
        return grabbed == null ? Grab() : Drag();
    }

    //------------------------------------------------------------------------------------
    public virtual void UpdateOnRelease()
    {
        if (grabbed != null)
            OnSlingshotRelease();
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateHoldDrag()
    {
        // A held input feeds the grab or drag; no input releases any active grab.
        if (InputMgr.instance.SlingshotInput())
            UpdateOnInput();
        else
            UpdateOnRelease();
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateLookAt()
    {
        // Aims the basket at the center in the z = 0 plane, then two quarter turns line trans.up
        // up with the shot direction; UpdateRockPosition depends on that axis.
        trans.LookAt(new Vector3(vSlingshotCenter.position.x, vSlingshotCenter.position.y, 0.0f), -Vector3.up);
        trans.RotateAround(trans.position, trans.up, -90); // orient properly to all directions
        trans.RotateAround(trans.position, trans.forward, -90); // we rotate 90 degrees on the forward plane so that trans.up=arrow.up
        // orient properly to the shooting direction

        if (trans.position.x > vSlingshotCenter.position.x)
        {
            // Right of the center, a half turn keeps the basket from showing upside down.
            trans.RotateAround(trans.position, trans.up, 180); // orient properly to all directions
        }
    }
    //------------------------------------------------------------------------------------
    public virtual Rock.RockType GetRockType()
    {
        // Each call takes one pending fake rock, so overheatCount counts rocks, not shots.
        if (overheatCount > 0)
        {
            overheatCount--;
            return fakeRocks[UnityEngine.Random.Range(0, fakeRocks.Length)];
        }
        return randomRock ? (Rock.RockType)UnityEngine.Random.Range(0, (int)Rock.RockType.ROCK_TYPE_COUNT) : rockType;
    }
    //------------------------------------------------------------------------------------
    public virtual void SetRockType(Rock.RockType rtype)
    {
        rockType = rtype;
    }
    //------------------------------------------------------------------------------------
    public virtual void SpawnRock()
    {
        // Asks the scene's rock manager to activate an item whose index is the chosen rock type.
        Rock rockScript = SceneDefs.instance.GetMgr(MgrType.ROCK).ActivateItem((int)GetRockType()) as Rock;
        if (rockScript)
            OnNewRock(rockScript);
    }
    //------------------------------------------------------------------------------------
    public virtual void OnNewRock(Rock rockScript)
    {
        // Any rock arriving, even a discarded one, cancels the safety reload.
        safetyReloadTimer = -1;

        // A rock is already loaded, so the incoming one is discarded and the loaded one kept.
        if(pNewRock != null)
            rockScript.RequestKill(); // if we have a rock, destroy the new one
        else
        {
            pNewRock = rockScript;

            GameObject rock = pNewRock.gameObject;
            // The shared counter makes each rock name unique.
            rock.name = "Rock_" + g_uRockUID++;
            pNewRockBody = (Rigidbody) rock.GetComponentInChildren(typeof(Rigidbody));
            if (pNewRockBody)
            {
                slingshotState = SlingshotState.LOADING;
                pNewRock.transform.position = pSlingshotObj.transform.position;
                // Kinematic so the rock follows the basket and ignores physics until LaunchBall.
                pNewRockBody.isKinematic = true; // so that the rock cannot move before the slingshot is released

                float time = 0.2f;
				
                // A 0.2 s spring tween to the basket; in LOADING the basket follows the rock, so
                // they arrive together.
                iTween.MoveTo(rock, iTween.Hash("x", basketInitPos.x, "y", basketInitPos.y, "z", basketInitPos.z, "easeType", "spring", "time", time));
                
                // Invoke calls by method name, so renaming SpawnRockEnd would silently stop the
                // move to LOADED.
                Invoke("SpawnRockEnd", time);

                AudioMgr.instance.PlayClip(SoundType.SLINGSHOT_RELOAD, trans.position.x);
                rockScript.PlayRockReloadSound();
            }
        }
    }
    //------------------------------------------------------------------------------------
    public virtual void SpawnRockEnd()
    {
        if (pNewRock) pNewRock.ShowHud(true);
        slingshotState = SlingshotState.LOADED;
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateUnloaded()
    {
        // Runs every frame in UNLOADED, so the Fortress is notified each frame while reloading is
        // allowed.
        if (reloadEnabled && canBeReloaded)
            Fortress.instance.OnSlingshotReadyToReload();
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateRockPosition()
    {
        if (pNewRockBody && pNewRockBody.isKinematic)
        {
            // Holds the rock half a unit along the basket's up axis, which UpdateLookAt points
            // along the shot.
            pNewRockBody.transform.position = trans.position + trans.up * 0.5f;
        }
    }	
    //------------------------------------------------------------------------------------
    public virtual void Update ()
    {
        // Runs before the pause check, so a zero game speed still turns the back button on at
        // once.
        if (GlobalObj.instance != null && time2EnableBackButton > 0)
        {
            time2EnableBackButton -= Time.deltaTime;
            if (time2EnableBackButton <= 0 || GlobalObj.instance.timeSpeed <= 0)
            {
                time2EnableBackButton = 0;
                GlobalObj.instance.DisableBackButton(false);
            }
        }

        // Skips all updates on paused frames, including the swing and the safety timer.
        if (Time.deltaTime == 0)
            return;
        
        UpdateLine();

        // The state is read once, so a change made by a handler takes effect next frame;
        // AIMING_START only lasts one frame.
        SlingshotState state = slingshotState;
        if (state == SlingshotState.INITIALIZE) Initialize();
        else if (state == SlingshotState.UNLOADED) UpdateUnloaded();
        else if (state == SlingshotState.LOADING)
        {
            // While the rock tweens in, the basket follows it half a unit below, the reverse of
            // UpdateRockPosition's offset.
            if (pNewRockBody) trans.position = new Vector3( pNewRockBody.transform.position.x, pNewRockBody.transform.position.y - 0.5f,
                pNewRockBody.transform.position.z);
        }
        else if (state == SlingshotState.LOADED)
        {
             UpdateHoldDrag();
             UpdateRockPosition();
        }
        else if (state == SlingshotState.AIMING_START || state == SlingshotState.AIMING)
        {
            if (state == SlingshotState.AIMING_START)
                slingshotState = SlingshotState.AIMING;

            UpdateHoldDrag();
            UpdateLookAt();
            UpdateRockPosition();
        }
        else if (state == SlingshotState.RELEASED)
        {
          // The rock rides the basket until LaunchBall makes it non-kinematic during the swing.
          UpdateSwing();
          if (pNewRockBody && pNewRockBody.isKinematic)
            UpdateRockPosition();
        }
        else if (state == SlingshotState.KINEMATIC)
        {
            UpdateKinematic();
        }
        // Runs in every state, so Lock's fallback fires even while aiming.
        UpdateSafetyReloadTimer();
    }
    //------------------------------------------------------------------------------------
    public virtual Vector3 GetSlingshotCenter()
    {
        return vSlingshotCenter.position;
    }
    //------------------------------------------------------------------------------------
    public virtual void OnInvaded()
    {
        // Being invaded ends any active drag as if it were let go.
        if (grabbed)
            OnSlingshotRelease();
    }
    //------------------------------------------------------------------------------------
    public virtual float ComputeLaunchFactor(float amp)
    {
        // At full length v is 1, so the factor is 1 and the launch speed is 6 * fRockLaunchSpeed *
        // SLINGSHOT_RANGE_MULT. With the default 6.0 and SLINGSHOT_RANGE_MULT = 1 that is 36. A pull longer than
        // fMaxSlingshotLength would give a factor above 1, but the drag code clamps the pull
        // before it gets here.
        float v = amp / fMaxSlingshotLength;
        // Half a pull gives 0.5^0.8, about 0.574, and a zero pull gives 0.
        return Mathf.Pow(v, powFactor);
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateLine()
    {
        // With no samples there is no LineRenderer, so nothing here may run.
        if (drawSampleCount == 0) return;

        SlingshotState smode = slingshotState;
        if (smode == SlingshotState.AIMING || smode == SlingshotState.KINEMATIC)
        {
            // update the material
            if (drawMaterial && drawMaterialAlpha < 1)
            {
                // Sets the fade value to full once on entering aiming; the drawMaterialAlpha check
                // keeps it from being set every frame.
                drawMaterial.SetVector("_Data", new Vector3(1, drawPanSpeed, drawTiling));
                drawMaterialAlpha = 1;
            }

            if (lineDrawSampleCount != drawSampleCount)
            {
                lineDrawSampleCount = drawSampleCount;
                line.SetVertexCount(drawSampleCount);
            }

            // comp's x is negated here and negated again below, so velo ends up along the
            // basket-to-center direction, the same as the launch.
            Vector3 comp = vSlingshotCenter.position - trans.position;
            Vector2 comp2d = vSlingshotCenter.position - trans.position;
            comp.x = comp.x * -1;
            float mag = comp2d.magnitude;
            // Below 0.1 units of pull the line keeps its last vertices.
            if (mag > 0.1f)
            {
                float useT = ComputeLaunchFactor(mag);
                float computedMaxLength = 6 * (useT);
                float speed = computedMaxLength * fRockLaunchSpeed * Profile.GetData(Profile.Improvement.SLINGSHOT_RANGE_MULT);
                speed = Rock.ProcessLaunchSpeed(speed, pNewRock == null ? rockType : pNewRock.rockType);
                Vector3 velo = new Vector3(comp.x * -1, comp.y, 0).normalized;
                velo *= speed; // velocity on components
                float coordtime = 0;
                // The preview duration is lerped from minDrawTime (at a zero pull factor) to
                // maxDrawTime (at full pull). With the defaults a weak pull previews 3 s and a
                // full pull 0.75 s, then it is scaled by the TRACE_LENGTH_MULT upgrade.
                float maxCoordTime = 
                    Mathf.Lerp(minDrawTime, maxDrawTime, useT) * Profile.GetData(Profile.Improvement.TRACE_LENGTH_MULT);
                // With the defaults and a factor of 0.5 the preview covers Lerp(3, 0.75, 0.5) =
                // 1.875 s times the upgrade.
                float timeDelta = maxCoordTime / drawSampleCount;

                int i = 0;
                Vector3 nextPos = Vector3.zero;

                // calibrate the fortress wall
                if (pNewRockBody)
                {
                    SphereCollider sphereCollider = pNewRockBody.collider as SphereCollider;
                    if (sphereCollider)
                    {
                        // The probe rays start beside the path by the rock's radius, less
                        // rockColRadiusOffset, so a rock grazing the wall still counts as a hit.
                        float radius = sphereCollider.radius - rockColRadiusOffset;
                        Ray ray = new Ray();
                        RaycastHit hit = new RaycastHit();
                        int stepCount = drawSampleCount;
                        float maxTime = maxCoordTime;
                        float deltaTime = maxTime / stepCount;
                        Vector2 vel = velo;
                        Vector2 current;
                        Vector2 next;
                        if (vel.x < 0 && vel.y <= 0) // otherwise must not enter fortress range
                        {
                            float d2fLeft = (Fortress.instance.fortressWallMaxX - vSlingshotCenter.position.x);
                            float d2fRight = (Fortress.instance.fortressWallMinX - vSlingshotCenter.position.x);
                            // Straight-line entry time: vel.x is negative, so a wall to the left
                            // gives a positive time; a time past the preview window skips the
                            // probe.
                            float enterTime = d2fLeft / vel.x;
                            if (enterTime < maxTime)
                            {
                                float maxExitTime = Mathf.Min(d2fRight / vel.x, maxTime); // they must cross
                                // forward time
                                coordtime = enterTime;
                                // Constant-acceleration position at the entry time, with wind on x
                                // and gravity on y; the velocity is advanced to match just below.
                                current.x = vSlingshotCenter.position.x + coordtime * vel.x + 0.5f * SceneDefs.instance.windForce * coordtime * coordtime;
                                current.y = vSlingshotCenter.position.y + coordtime * vel.y + 0.5f * Physics.gravity.y * coordtime * coordtime;
                                vel.x += SceneDefs.instance.windForce * coordtime;
                                vel.y += Physics.gravity.y * coordtime;
                                // calculate exit point
                                while (coordtime < maxExitTime)
                                {
                                    coordtime += deltaTime;
                                    next.x = current.x + vel.x * deltaTime;
                                    next.y = current.y + vel.y * deltaTime;
                                    // calculate ray
                                    if (SceneDefs.instance.windForce != 0) vel.x += SceneDefs.instance.windForce * deltaTime;
                                    vel.y += Physics.gravity.y * deltaTime;
                                    Vector2 step = next - current;
                                    float stepLength = step.magnitude;
                                    if (stepLength > 0)
                                    {
                                        // A vector perpendicular to the step in the xy plane, used
                                        // to push the ray start to one side of the path.
                                        Vector3 side = Vector3.Cross(step, new Vector3(0, 0, -1));
                                        Vector2 rayStart = current + (Vector2)(side * radius);
                                        Debug.DrawLine(current, rayStart, Color.green);
                                        ray.origin = rayStart;
                                        ray.direction = step / stepLength;
                                        if (Fortress.instance.fortressWall.Raycast(ray, out hit, stepLength))
                                        {
                                            // Converts the hit distance to time by the current
                                            // speed and spreads the line's samples over the
                                            // shortened window, so the drawn path ends at the
                                            // wall.
                                            coordtime = coordtime + hit.distance / vel.magnitude;
                                            timeDelta = coordtime / drawSampleCount;
                                            Debug.DrawLine(current, hit.point, Color.red);
                                            break; // not neccessary to calculate more
                                        }
                                        else
                                        {
                                            Debug.DrawLine(current, next);
                                        }
                                    }
                                    current = next;
                                }

                            }
                        }
                    }
                }

                // paint the resting thing
                Vector3 pos = vSlingshotCenter.position;
                coordtime = 0;
                // Vertex 0 is the basket and vertex 1 the center, so the simulated flight fills
                // vertices 2 onward from the center.
                line.SetPosition(0, new Vector3(trans.position.x + drawOffset.x, trans.position.y + drawOffset.y, drawOffset.z));
                line.SetPosition(1, new Vector3(vSlingshotCenter.position.x + drawOffset.x, vSlingshotCenter.position.y + drawOffset.y, drawOffset.z));
                i = 2;
                // Straight-line steps with wind and gravity applied after each one; the line needs
                // at least two vertices for the fixed points above.
                for (; i < drawSampleCount; i++)
                {
                    coordtime += timeDelta;
                    nextPos.x = pos.x + velo.x * timeDelta;
                    nextPos.y = pos.y + velo.y * timeDelta;
                    nextPos.z = 0;
                    if (SceneDefs.instance.windForce != 0) velo.x += SceneDefs.instance.windForce * timeDelta;
                    velo.y += Physics.gravity.y * timeDelta;
                    // from current pos
                    line.SetPosition(i, nextPos + drawOffset);
                    pos = nextPos;
                }
            }
        }
        else if (smode == SlingshotState.RELEASED)
        {
            // reset all sample points
            if (pNewRockBody && lineDrawSampleCount >= 2)
            {
                // Just after release, the first two vertices collapse onto the center so the line
                // no longer reaches back to the moving basket.
                line.SetPosition(0, new Vector3(vSlingshotCenter.position.x + drawOffset.x, vSlingshotCenter.position.y + drawOffset.y, drawOffset.z));
                line.SetPosition(1, new Vector3(vSlingshotCenter.position.x + drawOffset.x, vSlingshotCenter.position.y + drawOffset.y, drawOffset.z));
            }
        }
        else
        {
            // In the other states the line fades: with lineMaxTimeLeft 2 and 1 s left the alpha is
            // 0.5, and at zero the vertices are removed.
            lineTimeLeft -= Time.deltaTime;
            if (lineTimeLeft < 0)
            {
                if (lineDrawSampleCount != 0)
                {
                    lineDrawSampleCount = 0;
                    line.SetVertexCount(0);
                }
                lineTimeLeft = 0;
            }

            if (drawMaterial)
            {
                drawMaterialAlpha = lineTimeLeft / lineMaxTimeLeft;
                drawMaterial.SetVector("_Data", new Vector3(drawMaterialAlpha, drawPanSpeed, drawTiling));
            }
        }
    }
    //------------------------------------------------------------------------------------
    public virtual void StartKinematic(Transform _kineTrans)
    {
        // Reuses OnGrab to set up a drag on the basket, then forces KINEMATIC so later OnDrag
        // calls follow kineTrans without drag offset.
        if (_kineTrans)
        {
            kineTrans = _kineTrans;
            instance.OnGrab(trans, kineTrans.position); // force state
            slingshotState = SlingshotState.KINEMATIC;
        }
    }
    //------------------------------------------------------------------------------------
    public virtual void UpdateKinematic()
    {
        if (kineTrans)
        {
            // The target is fed through the same clamp and smoothing as pointer drags.
            OnDrag(kineTrans.position);
            UpdateLookAt();
            UpdateRockPosition();
        }
    }
    //------------------------------------------------------------------------------------
    public virtual bool Grabbed()
    {
        // Uses Unity's implicit bool conversion, so a destroyed transform also reads as not
        // grabbed.
        return grabbed;
    }
    //------------------------------------------------------------------------------------
    public virtual bool CheckInputRay(Ray ray)
    {
        // Same plane projection as Grab's fallback, for callers that hold a ray.
        float distance = 10000;
        Plane p = new Plane(new Vector3(0, 0, -1), new Vector3(0, 0, 0));
        p.Raycast(ray, out distance);
        Vector3 hitOnScreen = ray.GetPoint(distance);
        return CheckInputHitPoint(hitOnScreen);
    }
    //------------------------------------------------------------------------------------
    public virtual bool CheckInputHitPoint(Vector3 hitPoint) // (140313)
    {
        // Accepts points more than 3 units right of the arrow limit, at most one collider radius
        // above the center (no lower limit), and within about 6.32 units (squared 40) of the
        // basket.
        if (hitPoint.x > InputMgr.instance.GetMaxArrowX() + 3)
        {
            // in a radius
            float radius = colSphere.radius;
            if ((hitPoint.y - vSlingshotCenter.position.y) < radius)
            {
                float dSqr = (hitPoint - instance.trans.position).sqrMagnitude;
                if (dSqr < 40)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //------------------------------------------------------------------------------------
    public virtual void Lock(Rock.RockType targetRockType)
    {
      // Blocks reloads and starts a one-second fallback that loads a rock of the given type if
      // none arrives first.
      canBeReloaded = false;
      safetyReloadTimer = safetyReloadMaxTime;
      safetyRockType = targetRockType;
    }
    //------------------------------------------------------------------------------------
    [System.NonSerialized]
    public static float safetyReloadMaxTime = 1;
    //------------------------------------------------------------------------------------
    public virtual void UpdateSafetyReloadTimer()
    {
        // Runs once per timeout and then returns to -1.
        if (safetyReloadTimer > 0)
        {
            safetyReloadTimer -= Time.deltaTime;
            if (safetyReloadTimer <= 0)
            {
               safetyReloadTimer = -1;
               // The fallback rock is activated and told to start loaded.
               Rock rock = SceneDefs.instance.GetMgr(MgrType.ROCK).ActivateItem((int)safetyRockType) as Rock;
               if (rock != null) rock.StartLoaded();
            }
        }
    }
    //------------------------------------------------------------------------------------
    public virtual IEnumerator DoShowOverheat()
    {
        // If the message is already up, this only extends it to 1.5 s and punches it; the
        // coroutine already running counts down the new value.
        if (overheatMsgVisible > 0)
        {
            overheatMsgVisible = 1.5f;
            GlobalObj.instance.PunchInGameMsg();
        }
        else
        {
			if (SceneDefs.instance) SceneDefs.instance.StartSpeech(SoundType.SOLDIER_SPEECH_02);        	
			GlobalObj.instance.ShowInGameMsg(LocMgr.GetText("#OVERHEAT"), true, ConstData.instance.gunnerColor, false);
            // wait for fading
            overheatMsgVisible = GlobalObj.instance.GetInGameTextReadTime();
            // The wait polls the field, so a refresh from a newer overheat makes it last longer.
            while (overheatMsgVisible > 0)
            {
                overheatMsgVisible -= Time.deltaTime;
                yield return null;
            }
            // The fade time comes from the message system itself.
            yield return new WaitForSeconds(GlobalObj.instance.MsgFadeOut(HUD_Message.INGAME_MSG));
            // If a newer overheat showed the message again during the fade, the field is positive
            // and the message is left visible.
            if (overheatMsgVisible <= 0)
            {
                GlobalObj.instance.GetHudMsgRenderer(HUD_Message.INGAME_MSG).enabled = false;
                overheatMsgVisible = 0;
				if (SceneDefs.instance) SceneDefs.instance.StopSpeech();
            }
        }
    }	
}
