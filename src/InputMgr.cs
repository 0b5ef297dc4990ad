using UnityEngine;

[System.Serializable]
public class InputMgr : MonoBehaviour
{
	[System.NonSerialized]
	public static InputMgr instance;

	public Camera currentCam;
	public float currentCamInitAspect = 16f / 9f;
	// The camera's depth range for focus boxes: nearest, farthest.
	public Vector2 camDepthRange = new Vector2(-10f, -30f);
	Vector3 focusFrom;
	Vector3 focusTo;
	float focusTime;
	float focusElapsed;
	public bool handlersEnabled = true;
	public bool attackEnabled = false;
	public float focusAABoxTime = 1f;
	// The HUD's touch is the pointer: this is true in the frame it is lifted.
	public bool hudTouchReleased
	{
		get { return Input.GetMouseButtonUp(0); }
	}

	public virtual void Awake()
	{
		instance = this;
		if (!currentCam)
			currentCam = Camera.main;
		if (currentCam)
			currentCamInitAspect = currentCam.aspect;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual bool HudInput()
	{
		return Input.GetMouseButton(0);
	}

	public virtual Vector2 GetHudInputPosition()
	{
		return Input.mousePosition;
	}

	public virtual bool SlingshotInput()
	{
		return Input.GetMouseButton(0) && !GlobalObj.instance.hudTut;
	}

	public virtual Vector3 SlingshotInputPosition()
	{
		return Input.mousePosition;
	}

	// The camera moved: the slingshot's grab radius follows its depth.
	public virtual void SetInputCamPosEx(Vector3 pos)
	{
		currentCam.transform.position = pos;
		if (SlingShot.instance)
			SlingShot.instance.UpdateColSphereRadius();
	}

	// The camera glides to frame the box over time (at once when time is 0).
	public virtual void AddFocusAABox(Vector3 pos, Vector2 min, Vector2 max, float time, bool keepDepth, bool includePos)
	{
		focusFrom = currentCam.transform.position;
		focusTo = ComputeAddFocusAABox(pos, min, max, keepDepth, includePos);
		focusTime = time;
		focusElapsed = 0f;
		if (focusTo != focusFrom)
			Debug.Log("Camera focus: " + focusFrom + " -> " + focusTo + " over " + time + " s");
		if (time <= 0)
			SetInputCamPosEx(focusTo);
	}

	// The camera position centred on the box (grown to hold pos when includePos), as near as the
	// box allows within camDepthRange, or at the camera's depth when keepDepth.
	public virtual Vector3 ComputeAddFocusAABox(Vector3 pos, Vector2 min, Vector2 max, bool keepDepth, bool includePos)
	{
		if (includePos)
		{
			min = new Vector2(Mathf.Min(min.x, pos.x), Mathf.Min(min.y, pos.y));
			max = new Vector2(Mathf.Max(max.x, pos.x), Mathf.Max(max.y, pos.y));
		}
		Vector2 center = (min + max) * 0.5f;
		float halfHeight = Mathf.Max(max.y - min.y, (max.x - min.x) / currentCam.aspect) * 0.5f;
		float z = -halfHeight / Mathf.Tan(currentCam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		z = keepDepth ? currentCam.transform.position.z : Mathf.Clamp(z, camDepthRange.y, camDepthRange.x);
		return new Vector3(center.x, center.y, z);
	}

	public virtual void Update()
	{
		if (focusElapsed >= focusTime)
			return;
		focusElapsed += Time.deltaTime;
		SetInputCamPosEx(Vector3.Lerp(focusFrom, focusTo, Mathf.SmoothStep(0f, 1f, focusElapsed / focusTime)));
	}

	// Touches right of the fortress wall, where the archers' arrows leave, belong to the
	// slingshot.
	public virtual float GetMaxArrowX()
	{
		return Fortress.instance ? Fortress.instance.fortressWallMaxX : float.MinValue;
	}
}
