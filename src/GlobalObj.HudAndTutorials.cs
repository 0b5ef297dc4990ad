/*
 * Manages the HUD pieces and one-off overlays of the central game object: the star counter, back
 * button, warning banner, hand pointer, highlight meshes and the tutorial and rate dialogs. It
 * also grabs camera images into render textures and handles app pause and quit. Most spawners
 * instantiate a prefab, then get or add the needed component. The highlight methods share a fixed
 * array, a live count and a timer that picks the next highlight at random. The tutorial spawners
 * share the single hudTut slot, so each new tutorial replaces the reference to the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

public partial class GlobalObj : MonoBehaviour
{
	public virtual void InitializeStarCount()
	{
		// Runs once. Later calls return while starCount is set, and DestroyStarCount clears it so
		// the counter can be built again.
		if (starCount != null) return;
		// All three references are required. If any is missing nothing is created and starCount
		// stays null.
		if (!(starCountPrefab == null) && !(currentHudCam == null) && !(starCountRoot == null))
		{
			GameObject gameObject = Instantiate(starCountPrefab) as GameObject;
			if (!(gameObject == null))
			{
				// If the prefab lacks a StarCount, the spawned object is left in place and
				// starCount stays null, so the next call instantiates again.
				this.starCount = gameObject.GetComponent<StarCount>();
				if (!(this.starCount == null))
				{
					if (hudCamera)
					{
						this.hudCamera.Init();
					}
					// The HUD root and the star count root are activated before parenting, so the
					// counter appears under active parents.
					SetHudRootActive(true);
					starCountRoot.gameObject.SetActive(true);
					this.starCount.transform.parent = this.starCountRoot;
					this.starCount.transform.localPosition = Vector3.zero;
					this.starCount.transform.localEulerAngles = Vector3.zero;
					this.starCount.Initialize();
					// The scale is set to zero after Initialize, so the counter starts invisible
					// until something rescales it.
					this.starCount.transform.localScale = Vector3.zero;
				}
			}
		}
	}

	public virtual void DestroyStarCount()
	{
		if (this.starCount != null)
		{
			Destroy(this.starCount.gameObject);
			this.starCount = null;
		}
	}

	public virtual void ShowStarCount(bool b)
	{
		if (this.starCount != null)
		{
			// Showing also turns on the HUD root and the SHOP_SHORTCUT layer. Hiding leaves both
			// as they are.
			if (b)
			{
				SetHudRootActive(true);
				SetHudLayer(HudLayer.SHOP_SHORTCUT, true);
			}
			this.starCount.Show(b);
		}
	}

	public virtual void PunchStarCount()
	{
		if (this.starCount != null)
		{
			this.starCount.Punch();
		}
	}

	public virtual void InitializeHudButtonMgr()
	{
		if (this.hudButtonMgr != null) return;
		// Reuses a HudButtonMgr already on this object and only adds one when none exists.
		this.hudButtonMgr = (base.gameObject.GetComponent(typeof(HudButtonMgr)) as HudButtonMgr);
		if (this.hudButtonMgr == null)
		{
			this.hudButtonMgr = (base.gameObject.AddComponent(typeof(HudButtonMgr)) as HudButtonMgr);
		}
	}

	public virtual void UpdateHudButtonMgr()
	{
		if (this.hudButtonMgr != null)
		{
			// Meant to be driven once per frame. It passes the frame's scaled delta time to the
			// buttons.
			this.hudButtonMgr.UpdateButtons(Time.deltaTime);
		}
	}

	/// <summary>
	/// Orders cameras by the difference in depth, truncated to an int. For example, depths 3 and 1
	/// give 2, while 0.5 and 0 give 0 and sort as equal.
	/// </summary>
	public static int CamDepthCB(Camera x, Camera y)
	{
		return (int)(x.depth - y.depth);
	}

	public virtual void RequestFullScreenGrab(RenderTexture renderTex)
	{
		RequestFullScreenGrab(renderTex, false);
	}

	public virtual void RequestFullScreenGrab(RenderTexture renderTex, bool captureHUD)
	{
		// Everything is rendered through a helper child named RTT_Camera. Without that child the
		// grab does nothing.
		Transform transform = base.transform.FindChild("RTT_Camera");
		if (!transform) return;
		transform.gameObject.SetActive(true);
		transform.camera.enabled = true;
		Camera camera = transform.camera;
		Camera[] allCameras = Camera.allCameras;
		int i = default(int);
		// Sorts a copy of Camera.allCameras, so rendering runs from lowest to highest depth and
		// later cameras draw over earlier ones in renderTex.
		Camera[] cameras = new Camera[allCameras.Length];
		for (i = 0; i < allCameras.Length; i++)
		{
			cameras[i] = allCameras[i];
		}
		System.Array.Sort<Camera>(cameras, new System.Comparison<Camera>(GlobalObj.CamDepthCB));
		// The active render texture is saved here and restored after the loop, so outside
		// rendering continues to its previous target.
		RenderTexture active = RenderTexture.active;
		RenderTexture.active = camera.targetTexture;
		for (i = 0; i < cameras.Length; i++)
		{
			// The camera named HUD_Camera is skipped unless captureHUD is true. The helper camera
			// itself is never copied.
			if (captureHUD || cameras[i].name != "HUD_Camera")
			{
				if (camera != cameras[i])
				{
					// The helper takes each source camera's settings, then renders into renderTex.
					// The source camera is left disabled afterwards, so the caller must enable it
					// again.
					camera.CopyFrom(cameras[i]);
					camera.targetTexture = renderTex;
					camera.Render();
					cameras[i].enabled = false;
				}
			}
		}
		RenderTexture.active = active;
		// The helper is switched off again, so it only renders during these explicit grabs.
		transform.gameObject.SetActive(false);
		transform.camera.enabled = false;
	}

	public virtual void RequestCamScreenGrab(Camera cam, RenderTexture renderTex)
	{
		Transform transform = base.transform.FindChild("RTT_Camera");
		if (!transform) return;
		transform.gameObject.SetActive(true);
		transform.camera.enabled = true;
		Camera camera = transform.camera;
		RenderTexture active = RenderTexture.active;
		RenderTexture.active = camera.targetTexture;
		// Unlike the full grab, this one always skips a camera named HUD_Camera, with no option to
		// include it.
		if (cam.name != "HUD_Camera")
		{
			if (camera != cam)
			{
				camera.CopyFrom(cam);
				camera.targetTexture = renderTex;
				camera.Render();
				cam.enabled = false;
			}
		}
		RenderTexture.active = active;
		transform.gameObject.SetActive(false);
		transform.camera.enabled = false;
	}

	public virtual bool GetPanoramicAspect()
	{
		// Prefers the aspect recorded by InputMgr at camera init and falls back to Camera.main.
		// The result is true when the aspect is at least as close to 16:9 as to 4:3. For example,
		// 1.5 gives differences of about 0.278 and 0.167, so it returns false.
		float aspect = (!(InputMgr.instance)) ? Camera.main.aspect : InputMgr.instance.currentCamInitAspect;
		float wideDiff = System.Math.Abs(aspect - 1.77777779f);
		float narrowDiff = System.Math.Abs(aspect - 1.33333337f);
		return !(wideDiff > narrowDiff);
	}

	public virtual void OnInvaded() {
		// Being invaded hides the booster manager and disables the pause button.
		this.ShowBoosterMgr(false);
		this.SetPauseMode(PauseButtonMode.PAUSE_DISABLED);
	}

	public virtual int AddHighlightMesh(HighlightMesh highlighter)
	{
		int result;
		// When the fixed array is full the mesh is not stored and 0 is returned.
		if (this.highlighterCount < this.highlighters.Length)
		{
			int index = this.highlighterCount;
			this.highlighters[this.highlighterCount] = highlighter;
			this.highlighterCount++;
			// The first registered mesh starts the timer. Later additions join the rotation that
			// is already running.
			if (this.highlighterCount == 1)
			{
				this.NextHighlightMesh();
			}
			result = index;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	public virtual int FindHighlightMesh(HighlightMesh highlighter)
	{
		int result;
		int i;
		// Linear search over the live entries only. It returns -1 when the mesh is absent.
		for (i = 0; i < this.highlighterCount; i++)
		{
			if (this.highlighters[i] == highlighter)
			{
				result = i;
				return result;
			}
		}
		result = -1;
		return result;
	}

	public virtual void RemoveHighlightMesh(HighlightMesh highlighter)
	{
		if (this.highlighterCount > 0)
		{
			int index = this.FindHighlightMesh(highlighter);
			if (index >= 0)
			{
				// Removal moves the last entry into the freed slot, so the order of the other
				// entries changes.
				this.highlighters[index] = this.highlighters[this.highlighterCount - 1];
				this.highlighterCount--;
				// When the current highlight is removed, a new one and a new delay are picked at
				// once.
				if (this.currentHighlightMesh == index)
				{
					this.NextHighlightMesh();
				}
			}
		}
	}

	private void NextHighlightMesh()
	{
		if (this.highlighterCount > 0)
		{
			// The random int range excludes highlighterCount. A pick equal to the current index
			// moves one step and wraps. For example, with a count of 1 and a current of 0, the
			// index goes to 1 and wraps back to 0.
			int index = Random.Range(0, this.highlighterCount);
			if (index == this.currentHighlightMesh)
			{
				index++;
				if (index >= this.highlighterCount)
				{
					index = 0;
				}
			}
			this.currentHighlightMesh = index;
			// The next delay is drawn between highlightDelay.x and highlightDelay.y. The timestamp
			// is taken from real time, so the timer ignores Time.timeScale.
			this.highlighterTime = Random.Range(this.highlightDelay.x, this.highlightDelay.y);
			this.lastHighlighterTime = Time.realtimeSinceStartup;
		}
	}

	public virtual void UpdateHighlightMeshMgr()
	{
		// A negative highlighterTime stops the countdown. Each call subtracts the real time since
		// the last call.
		if (this.highlighterCount > 0 && this.highlighterTime >= 0f)
		{
			float elapsed = Time.realtimeSinceStartup - this.lastHighlighterTime;
			this.lastHighlighterTime = Time.realtimeSinceStartup;
			this.highlighterTime -= elapsed;
			if (this.highlighterTime <= 0f)
			{
				this.OnHighlight();
			}
		}
	}

	public virtual void OnHighlight()
	{
		// Bounds-checks against the array length and skips null slots. Either way a new mesh and
		// delay are chosen.
		if (this.currentHighlightMesh >= 0 && this.currentHighlightMesh < this.highlighters.Length && this.highlighters[this.currentHighlightMesh] != null)
		{
			this.highlighters[this.currentHighlightMesh].StartHighlight();
		}
		this.NextHighlightMesh();
	}

	public virtual void ForceHighlight(HighlightMesh highlighter)
	{
		int index = this.FindHighlightMesh(highlighter);
		if (index >= 0)
		{
			// Makes the given mesh current and highlights it at once. This also restarts the
			// random rotation.
			this.currentHighlightMesh = index;
			this.OnHighlight();
		}
	}

	public virtual HighlightMesh HighlightGO(GameObject go)
	{
		HighlightMesh result;
		// Returns null when there is no prefab, or when the spawned object lacks a HighlightMesh.
		if (this.highlighterPrefab == null)
		{
			result = null;
		}
		else
		{
			GameObject gameObject = Instantiate(this.highlighterPrefab) as GameObject;
			if (gameObject != null)
			{
				HighlightMesh highlightMesh = gameObject.GetComponent(typeof(HighlightMesh)) as HighlightMesh;
				if (highlightMesh)
				{
					MeshFilter meshFilter = go.GetComponent(typeof(MeshFilter)) as MeshFilter;
					// The highlight is set up from the target's renderer and MeshFilter. The
					// MeshFilter may be null when go has none.
					highlightMesh.Init(go.renderer, meshFilter);
					result = highlightMesh;
					return result;
				}
			}
			result = null;
		}
		return result;
	}

	public virtual void HighlightHierarchy(GameObject root)
	{
		if (this.highlighterPrefab == null) return;
		// Creates one highlight for every renderer under root, including inactive ones, that also
		// has a MeshFilter. The highlights are not registered in the rotation array.
		Component[] componentsInChildren = root.GetComponentsInChildren(typeof(Renderer));
		int num = default(int);
		for (num = 0; num < componentsInChildren.Length; num++)
		{
			Renderer renderer = componentsInChildren[num] as Renderer;
			if (renderer)
			{
				MeshFilter meshFilter = renderer.gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
				if (meshFilter)
				{
					GameObject gameObject = Instantiate(this.highlighterPrefab) as GameObject;
					if (!(gameObject == null))
					{
						HighlightMesh highlightMesh = gameObject.GetComponent(typeof(HighlightMesh)) as HighlightMesh;
						if (highlightMesh)
						{
							highlightMesh.Init(renderer, meshFilter);
						}
					}
				}
			}
		}
	}

	public virtual void DestroyHighlight(GameObject root)
	{
		HighlightMesh highlightMesh = root.GetComponentInChildren(typeof(HighlightMesh)) as HighlightMesh;
		if (highlightMesh != null)
		{
			// A highlight object with no children is destroyed whole. Otherwise only the component
			// is removed, so the children survive.
			if (highlightMesh.transform.childCount <= 0)
			{
				Destroy(highlightMesh.gameObject);
			}
			else
			{
				Destroy(highlightMesh);
			}
		}
	}

	public virtual void DestroyHighlightMeshs(Transform root)
	{
		int num = default(int);
		// Children are processed first. Unity defers Destroy to the end of the frame, so
		// childCount still includes children queued for destruction, and such a parent only loses
		// its component.
		for (num = 0; num < root.childCount; num++)
		{
			this.DestroyHighlightMeshs(root.GetChild(num));
		}
		HighlightMesh highlightMesh = root.GetComponent(typeof(HighlightMesh)) as HighlightMesh;
		if (highlightMesh)
		{
			if (root.childCount <= 0)
			{
				Destroy(root.gameObject);
			}
			else
			{
				Destroy(highlightMesh);
			}
		}
	}

	public virtual GameObject SpawnHandGO()
	{
		// Overwrites handGO without checking for an existing hand.
		this.handGO = (Instantiate(this.handPrefab) as GameObject);
		return this.handGO;
	}

	public virtual Hand SpawnHand()
	{
		return this.SpawnHand(false);
	}

	public virtual Hand SpawnHand(bool left)
	{
		Hand result = null;
		// Only builds a hand when none exists. If handGO is already set, the method returns null
		// and leaves the hand untouched.
		if (this.handGO == null)
		{
			this.handGO = (Instantiate(this.handPrefab) as GameObject);
			if (this.handGO == null)
			{
				result = null;
				return result;
			}
			if (left)
			{
				// Mirrors the hand on x by handedness. A left hand for a right-handed player, or a
				// right hand for a left-handed one, gets -1.
				float x = (!SaveData.instance.CurrentProfile().IsRightHanded()) ? 1f : -1f;
				Vector3 localScale = this.handGO.transform.localScale;
				localScale.x = x;
				this.handGO.transform.localScale = localScale;
			}
			else
			{
				float x = (!SaveData.instance.CurrentProfile().IsRightHanded()) ? -1f : 1f;
				Vector3 localScale = this.handGO.transform.localScale;
				localScale.x = x;
				this.handGO.transform.localScale = localScale;
			}
			result = (this.handGO.GetComponentInChildren(typeof(Hand)) as Hand);
			Ray ray = default(Ray);
			Plane plane = default(Plane);
			float ent = 10000f;
			Vector2 position;
			position.x = (float)Screen.width * 0.5f;
			position.y = (float)Screen.height * 0.5f;
			// Places the hand where a ray from the screen centre meets the z = 0 plane. The ray
			// uses the HUD camera if set, else the input camera. If the ray misses, the hand goes
			// to the origin.
			Camera camera = (!this.currentHudCam) ? InputMgr.instance.currentCam : this.currentHudCam;
			ray = camera.ScreenPointToRay(position);
			plane = new Plane(new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, 0f));
			if (plane.Raycast(ray, out ent))
			{
				this.handGO.transform.position = ray.GetPoint(ent);
			}
			else
			{
				this.handGO.transform.position = Vector3.zero;
			}
		}
		return result;
	}

	public virtual void HideHand()
	{
		// Starts the exit animation with a fixed duration of 2.5 seconds.
		this.StartCoroutine_Auto(this.HideHand(2.5f));
	}

	public virtual IEnumerator HideHand(float time)
	{
		if (!this.handGO)
		{
			yield break;
		}
		Vector2 screenPos = InputMgr.instance.currentCam.WorldToScreenPoint(this.handGO.transform.position);
		// Projects the hand onto the top edge of the screen and back onto the z = 0 plane. The
		// target is that point shifted 10 world units lower on y.
		screenPos.y = (float)Screen.height;
		Ray ray = default(Ray);
		Plane plane = default(Plane);
		float ent = 10000f;
		ray = InputMgr.instance.currentCam.ScreenPointToRay(screenPos);
		plane = new Plane(new Vector3(0f, 0f, -1f), new Vector3(0f, 0f, 0f));
		if (plane.Raycast(ray, out ent))
		{
			Vector3 point = ray.GetPoint(ent);
			point.y -= 10f;
			Hashtable args = new Boo.Lang.Hash();
			args.Add("x", point.x);
			args.Add("y", point.y);
			args.Add("z", point.z);
			args.Add("easeType", "easeInOutQuad");
			args.Add("time", time);
			iTween.MoveTo(this.handGO, args);
			// WaitForSeconds follows Time.timeScale, so a slowed or paused game delays the
			// DestroyHand call.
			yield return new WaitForSeconds(time);
			this.DestroyHand();
		}
		else
		{
			// If the ray misses the plane, the hand is removed immediately with no animation.
			this.DestroyHand();
		}
	}

	public virtual void DestroyHand()
	{
		if (this.handGO)
		{
			Destroy(this.handGO);
			this.handGO = null;
		}
	}

	public virtual void OnShopTut()
	{
		if (this.tutPrefab)
		{
			GameObject gameObject = Instantiate(this.tutPrefab) as GameObject;
			if (gameObject)
			{
				// Each tutorial spawner stores its component in hudTut, replacing any earlier
				// reference. OnHudTutEnd clears it.
				this.hudTut = (gameObject.GetComponent(typeof(ShopTutorial)) as ShopTutorial);
				if (this.hudTut == null)
				{
					this.hudTut = (gameObject.AddComponent(typeof(ShopTutorial)) as ShopTutorial);
				}
			}
		}
	}

	public virtual void OnHudTutEnd()
	{
		this.hudTut = null;
	}

	public virtual NewProjectileAvailable OnNewProjectileAvailable()
	{
		if (this.tutPrefab)
		{
			GameObject gameObject = Instantiate(this.tutPrefab) as GameObject;
			if (gameObject)
			{
				this.hudTut = (gameObject.GetComponent(typeof(NewProjectileAvailable)) as NewProjectileAvailable);
				if (this.hudTut == null)
				{
					this.hudTut = (gameObject.AddComponent(typeof(NewProjectileAvailable)) as NewProjectileAvailable);
				}
			}
		}
		// Without a prefab, or with a failed instantiate, this returns whatever hudTut already
		// held, cast to this type, which may be null.
		return this.hudTut as NewProjectileAvailable;
	}

	public virtual BoosterTutorial OnBoosterTutorial()
	{
		if (this.tutPrefab)
		{
			GameObject gameObject = Instantiate(this.tutPrefab) as GameObject;
			if (gameObject)
			{
				this.hudTut = (gameObject.GetComponent(typeof(BoosterTutorial)) as BoosterTutorial);
				if (this.hudTut == null)
				{
					this.hudTut = (gameObject.AddComponent(typeof(BoosterTutorial)) as BoosterTutorial);
				}
			}
		}
		return this.hudTut as BoosterTutorial;
	}

	public virtual TrophyTutorial OnTrophyTutorial()
	{
		if (this.tutPrefab)
		{
			GameObject gameObject = Instantiate(this.tutPrefab) as GameObject;
			if (gameObject)
			{
				this.hudTut = (gameObject.GetComponent(typeof(TrophyTutorial)) as TrophyTutorial);
				if (this.hudTut == null)
				{
					this.hudTut = (gameObject.AddComponent(typeof(TrophyTutorial)) as TrophyTutorial);
				}
			}
		}
		return this.hudTut as TrophyTutorial;
	}

	public virtual OptInTutorial OnOptInTutorial()
	{
		// The opt-in tutorial is built from optInPrefab rather than tutPrefab.
		if (this.optInPrefab)
		{
			GameObject gameObject = Instantiate(this.optInPrefab) as GameObject;
			if (gameObject)
			{
				this.hudTut = (gameObject.GetComponent(typeof(OptInTutorial)) as OptInTutorial);
				if (this.hudTut == null)
				{
					this.hudTut = (gameObject.AddComponent(typeof(OptInTutorial)) as OptInTutorial);
				}
			}
		}
		return this.hudTut as OptInTutorial;
	}

	public virtual ShopReminder OnShopReminder()
	{
		if (this.tutPrefab)
		{
			GameObject gameObject = Instantiate(this.tutPrefab) as GameObject;
			if (gameObject)
			{
				this.hudTut = (gameObject.GetComponent(typeof(ShopReminder)) as ShopReminder);
				if (this.hudTut == null)
				{
					this.hudTut = (gameObject.AddComponent(typeof(ShopReminder)) as ShopReminder);
				}
			}
		}
		// Whenever hudTut is set, including from an earlier tutorial, game speed, its backup and
		// Time.timeScale are all reset to 1.
		if (this.hudTut)
		{
			GlobalObj.instance.timeSpeed = 1f;
			this.bakTimeSpeed = 1f;
			Time.timeScale = 1f;
		}
		return this.hudTut as ShopReminder;
	}

	public virtual bool ShowRateDialog()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		bool result;
		// A positive RATED property in the profile suppresses the dialog. Otherwise the current
		// level's offerRate decides, and when the indices are out of range the default is true.
		if (profile.GetProperty((int)Profile.Property.RATED) > 0)
		{
			result = false;
		}
		else
		{
			if (this.currentStageIndex >= 0 && this.currentStageIndex < ConstData.instance.stageData.Length)
			{
				ConstData.StageStaticData stageStaticData = ConstData.instance.stageData[this.currentStageIndex];
				if (this.currentLevelIndex >= 0 && this.currentLevelIndex < stageStaticData.levelData.Length)
				{
					result = stageStaticData.levelData[this.currentLevelIndex].offerRate;
					return result;
				}
			}
			result = true;
		}
		return result;
	}

	public virtual RateDialog OnRateDialog()
	{
		// The rate dialog is not stored in hudTut. The method returns null when ratePrefab is
		// missing.
		RateDialog rateDialog = null;
		if (this.ratePrefab)
		{
			GameObject gameObject = Instantiate(this.ratePrefab) as GameObject;
			if (gameObject)
			{
				rateDialog = (gameObject.GetComponent(typeof(RateDialog)) as RateDialog);
				if (rateDialog == null)
				{
					rateDialog = (gameObject.AddComponent(typeof(RateDialog)) as RateDialog);
				}
			}
		}
		return rateDialog;
	}

	/// <summary>
	/// Runs from the component's context menu in the editor. The reset profile is saved straight
	/// away.
	/// </summary>
	[ContextMenu("Reset Current Profile")]
	public virtual void ResetCurrentProfile()
	{
		SaveData.instance.CurrentProfile().ResetProfile();
		this.OnSave();
	}

	[ContextMenu("Unlock All")]
	public virtual void UnlockAll()
	{
		this.EnableCheat(Cheat.CHEAT_UNLOCK_ALL, true);
	}

	public virtual void EnableAudio(bool b)
	{
		if (b)
		{
			// Pause and volume are switched together, so disabling mutes the audio even for
			// sources that ignore the listener pause.
			AudioListener.pause = false;
			AudioListener.volume = 1f;
		}
		else
		{
			AudioListener.pause = true;
			AudioListener.volume = 0f;
		}
	}

	public virtual void InitBackButton()
	{
		// The lookup repeats on every call until a child named Back is found under hudRoot.
		if (this.backButton == null)
		{
			Transform transform = this.hudRoot.Find("Back");
			if (!(transform == null))
			{
				this.InitializeHudButtonMgr();
				// Sets the button's local z to 15, binds it to the shared button manager, and
				// starts it hidden.
				float z = 15f;
				Vector3 localPosition = transform.localPosition;
				localPosition.z = z;
				transform.localPosition = localPosition;
				this.backButton = (transform.GetComponent(typeof(ButtonEx)) as ButtonEx);
				if (this.backButton)
				{
					this.backButton.SetButtonMgr(this.hudButtonMgr);
					this.backButton.gameObject.SetActive(false);
				}
			}
		}
	}

	public virtual void ShowBackButton(bool b)
	{
		// Initializes first, so showing works even if InitBackButton was never called.
		this.InitBackButton();
		if (this.backButton != null)
		{
			this.backButton.gameObject.SetActive(b);
		}
	}

	public virtual bool IsBackButtonActive()
	{
		bool active = this.backButton != null;
		if (active)
		{
			// Uses activeInHierarchy, so a button under an inactive parent counts as inactive.
			active = this.backButton.gameObject.activeInHierarchy;
		}
		return active;
	}

	public virtual void OnBack()
	{
		// Endless assault, or no stage, goes back to stage select. Otherwise it returns to the
		// current stage's level select. The lobby, if any, is then told to go back.
		if (this.IsEndlessAssault() || this.currentStageIndex < 0)
		{
			this.currentLevel = this.GetStageSelectLevelName();
		}
		else
		{
			if (this.currentStageIndex >= 0)
			{
				this.currentLevel = this.GetLevelSelectName(this.currentStageIndex);
			}
		}
		if (this.lobby)
		{
			this.lobby.OnBack();
		}
	}

	public virtual bool GetAppPaused()
	{
		return this.appPaused;
	}

	/// <summary>
	/// Unity callback. It notifies the HUD camera, sky processing and the analytics sessions, and
	/// tracks play time.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		Debug.Log("OnApplicationPause: " + (paused ? "TRUE" : "FALSE"));
		if (this.hudCamera)
		{
			this.hudCamera.OnPause(paused);
		}
		if (SkyPreProcess.instance)
		{
			SkyPreProcess.instance.OnPause(paused);
		}
		this.appPaused = paused;
		UpsightMgr.OnApplicationPause(paused);
		this.KontagentOnPause(paused);
		if (paused)
		{
			// Play time builds up only between resume and pause. For example, resuming at 100 s
			// and pausing at 160 s adds 60.
			this.accumulatedTime += Time.realtimeSinceStartup - this.lastResume;
			FlurryAgent.Instance.EndSession();
		}
		else
		{
			this.lastResume = Time.realtimeSinceStartup;
			UpsightMgr.SendContentRequest("game_launch", false);
			FlurryAgent.Instance.StartSession(GlobalObj.FLURRY_API);
			bool musicPlaying = UtilPlugin.IsMusicPlaying();
			Debug.Log("\nMusic playing: " + musicPlaying + "\n");
			// bgMusicPlaying holds the last seen state of outside music. If that music has
			// stopped, game music resumes. If it has started, game music stops.
			if (this.bgMusicPlaying != musicPlaying)
			{
				if (this.bgMusicPlaying)
				{
					Debug.Log("Resuming music because bgPlayer stopped");
					this.SetMusic(this.lastMusic, this.lastMusicLoop);
				}
				else
				{
					Debug.Log("Stopping music because of bgPlayer");
					this.StopMusic();
				}
				this.bgMusicPlaying = musicPlaying;
			}
		}
	}

	public virtual void OnAppQuit()
	{
		Debug.Log("OnApplicationQuit");
		// A paused app has its session stopped and its time already counted. So the session is
		// restarted to send the quit event, then stopped again.
		if (this.appPaused)
		{
			this.KontagentStartSession();
		}
		else
		{
			this.accumulatedTime += Time.realtimeSinceStartup - this.lastResume;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("st1", "useraction");
		// Sends total play time as whole seconds, rounded.
		dictionary.Add("v", UnityBuiltins.parseInt(Mathf.Round(this.accumulatedTime)).ToString());
		KontagentBinding.customEvent("user_quit_app", dictionary);
		if (this.appPaused)
		{
			KontagentBinding.stopSession();
		}
		FlurryAgent.Instance.EndSession();
		SaveData.SignOut();
	}

	public virtual void OnEnable()
	{
		UpsightMgr.OnEnable();
	}

	public virtual void OnDisable()
	{
		UpsightMgr.OnDisable();
	}

	public virtual void KontagentInit()
	{
		this.KontagentStartSession();
		this.KontagentSendDeviceInfo();
	}

	public virtual void KontagentSendDeviceInfo()
	{
		KontagentBinding.sendDeviceInformation(null);
	}

	public virtual void KontagentStartSession()
	{
		KontagentBinding.startSession(asID.kontagentProd, false);
	}

	public virtual void KontagentOnPause(bool paused)
	{
		if (paused)
		{
			KontagentBinding.stopSession();
		}
		else
		{
			this.KontagentStartSession();
		}
	}

	public virtual ConstData.InGameTheme GetCurrentInGameTheme()
	{
		ConstData.InGameTheme result;
		if (this.IsEndlessAssault())
		{
			// The endless day wraps over the table length. A RANDOM theme becomes the index mod 6.
			// For example, day 8 gives theme value 2.
			ConstData.InGameTheme theme = ConstData.instance.endlessAssaultData[this.endlessAssaultDay % ConstData.instance.endlessAssaultData.Length].theme;
			if (theme == ConstData.InGameTheme.RANDOM)
			{
				theme = (ConstData.InGameTheme)(this.endlessAssaultDay % 6);
			}
			result = theme;
		}
		else if (this.IsChallenge())
		{
			// The challenge index is used without wrapping, so it must be within challengeData.
			ConstData.InGameTheme theme = ConstData.instance.challengeData[this.currentChallenge].theme;
			if (theme == ConstData.InGameTheme.RANDOM)
			{
				theme = (ConstData.InGameTheme)(this.currentChallenge % 6);
			}
			result = theme;
		}
		else if (this.currentStageIndex >= 0 && this.currentLevelIndex >= 0)
		{
			ConstData.InGameTheme theme = ConstData.instance.GetAssaultData(this.currentStageIndex, this.currentLevelIndex).theme;
			if (theme == ConstData.InGameTheme.RANDOM)
			{
				// A RANDOM stage theme is based on the level's absolute index across all stages.
				theme = (ConstData.InGameTheme)(ConstData.instance.StageAssault2AbsoluteIndex(this.currentStageIndex, this.currentLevelIndex) % 6);
			}
			result = theme;
		}
		else
		{
			// Falls back to the enum's zero value when no mode or level is set.
			result = default(ConstData.InGameTheme);
		}
		return result;
	}

	public virtual bool OnLevelEndScreen()
	{
		return this.onLevelEndScreen;
	}

	public virtual void ShowWarning()
	{
		// Repeated calls while the warning is already in are ignored. The banner is entry 27 of
		// hudMsgGO.
		if (this.warningState != WarningState.WARNING_IN)
		{
			this.SetWarningState(WarningState.WARNING_IN);
			if (this.hudMsgGO[27])
			{
				this.hudMsgGO[27].SetActive(true);
				this.hudMsgGO[27].animation.CrossFade("start", 0.1f);
				// Plays start, then queues loop to follow once the other clips finish.
				this.hudMsgGO[27].animation.CrossFadeQueued("loop", 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
			}
		}
	}

	public virtual void HideWarning()
	{
		if (this.warningState == WarningState.WARNING_IN)
		{
			this.SetWarningState(WarningState.WARNING_OUT);
			if (this.hudMsgGO[27])
			{
				this.hudMsgGO[27].animation.CrossFade("end", 0.1f);
				// Deactivation waits for the end animation to finish.
				this.StartCoroutine_Auto(this.DelayedDisableWarning());
			}
		}
	}

	public virtual IEnumerator DelayedDisableWarning()
	{
		// Records the state sequence number before waiting. Any state change during the end clip,
		// such as a new ShowWarning, cancels the pending disable.
		int initSequenceNumber = this.warningSequenceNumber;
		yield return new WaitForSeconds(this.hudMsgGO[27].animation["end"].clip.length);
		if (this.warningSequenceNumber == initSequenceNumber)
		{
			this.DisableWarning();
		}
	}

	public virtual void DisableWarning()
	{
		if (this.warningState != WarningState.WARNING_OFF)
		{
			this.SetWarningState(WarningState.WARNING_OFF);
			if (this.hudMsgGO[27])
			{
				this.hudMsgGO[27].SetActive(false);
			}
		}
	}

	public virtual void InitWarning()
	{
		// Forces the off state and hides the banner, whatever the current state.
		this.SetWarningState(WarningState.WARNING_OFF);
		if (this.hudMsgGO[27])
		{
			this.hudMsgGO[27].SetActive(false);
		}
	}

	public virtual void SetWarningState(WarningState newState)
	{
		if (this.warningState != newState)
		{
			this.warningState = newState;
			// Each real change bumps the counter that DelayedDisableWarning checks. Setting the
			// same state does not change it.
			this.warningSequenceNumber++;
		}
	}

	public virtual string EventEaName()
	{
		// Names are 1-based. For example, stage index 0 with level index 2 gives stage_1_level_3.
		return "endless_assault_" + (this.endlessAssaultDay + 1).ToString();
	}

	public virtual string EventChallengeName()
	{
		return "challenge_" + (this.currentChallenge + 1).ToString();
	}

	public virtual string EventStageName()
	{
		return "stage_" + (this.currentStageIndex + 1).ToString() + "_level_" + (this.currentLevelIndex + 1).ToString();
	}

	public virtual string EventName()
	{
		// Challenge takes precedence over endless assault, and the stage name is the fallback.
		return (!this.IsChallenge()) ? ((!this.IsEndlessAssault()) ? this.EventStageName() : this.EventEaName()) : this.EventChallengeName();
	}
}
