using UnityEngine;

[System.Serializable]
public class InputMgr : MonoBehaviour
{
	[System.NonSerialized]
	public static InputMgr instance;

	public Camera currentCam;
	public float currentCamInitAspect = 16f / 9f;
	public bool handlersEnabled = true;
	public bool attackEnabled = true;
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
		return Input.GetMouseButton(0);
	}

	public virtual Vector3 SlingshotInputPosition()
	{
		return Input.mousePosition;
	}

	public virtual void SetInputCamPosEx(Vector3 pos)
	{
		currentCam.transform.position = pos;
	}

	public virtual void AddFocusAABox(Vector3 pos, Vector2 min, Vector2 max, float time, bool b1, bool b2)
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual Vector3 ComputeAddFocusAABox(Vector3 pos, Vector2 min, Vector2 max, bool b1, bool b2)
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual float GetMaxArrowX()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}
}
