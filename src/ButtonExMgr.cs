using UnityEngine;

// Owns the ButtonEx buttons bound to it with SetButtonMgr: UpdateButtons reports a button through
// OnButtonPressed when the pointer is pressed and released over it.
[System.Serializable]
public class ButtonExMgr : MonoBehaviour
{
	ButtonEx pressedButton;
	bool inputHeld;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Init()
	{
	}

	public virtual void SetEnabled(bool b)
	{
	}

	public virtual bool CheckToggle()
	{
		return false;
	}

	public virtual void OnButtonPressed(ButtonEx button)
	{
	}

	public virtual bool OnBackPressed()
	{
		return false;
	}

	public virtual bool GetInput()
	{
		return Input.GetMouseButton(0);
	}

	public virtual Vector3 GetInputPos()
	{
		return Input.mousePosition;
	}

	public virtual void UpdateButtons(float delta)
	{
		if (GetInput())
		{
			if (!inputHeld)
			{
				inputHeld = true;
				pressedButton = GetButtonAtInput();
			}
		}
		else if (inputHeld)
		{
			inputHeld = false;
			ButtonEx button = pressedButton;
			pressedButton = null;
			if (button && button == GetButtonAtInput())
				OnButtonPressed(button);
		}
	}

	// The nearest collider under the pointer, seen through the HUD camera first and then the main
	// camera; anything in front of a button (a tutorial's filter) blocks it.
	ButtonEx GetButtonAtInput()
	{
		Camera hudCam = GlobalObj.instance ? GlobalObj.instance.currentHudCam : null;
		Camera[] cams = { hudCam, Camera.main };
		RaycastHit hit = default(RaycastHit);
		for (int i = 0; i < cams.Length; i++)
		{
			if (!cams[i] || !Physics.Raycast(cams[i].ScreenPointToRay(GetInputPos()), out hit, Mathf.Infinity))
				continue;
			ButtonEx button = hit.transform.GetComponent(typeof(ButtonEx)) as ButtonEx;
			if (button && Owns(button) && button.buttonActive)
				return button;
			return null;
		}
		return null;
	}

	protected virtual bool Owns(ButtonEx button)
	{
		return button.buttonMgr == this;
	}

	// The handling every press shares: an inactive button is refused, an accepted press plays the
	// release sound.
	public static bool OnPressedCommon(ButtonEx button)
	{
		if (!button || !button.buttonActive)
			return false;
		if (AudioMgr.instance)
			AudioMgr.instance.PlayClip(SoundType.MENU_RELEASE);
		return true;
	}
}
