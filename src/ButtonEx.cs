using UnityEngine;

[System.Serializable]
public class ButtonEx : MonoBehaviour
{
	public string buttonTag = string.Empty;
	public bool buttonEnabled = true;
	public bool buttonActive = true;
	public bool blinking;
	public float blinkFrequency = 10f;
	[HideInInspector]
	public ButtonExMgr buttonMgr;

	public virtual void SetButtonMgr(ButtonExMgr mgr)
	{
		buttonMgr = mgr;
	}

	// A blinking button pulses its _Blend colour between 0.375 and 0.875 as the plank buttons do,
	// in real time so it also blinks while the game is paused.
	public virtual void Update()
	{
		if (blinking && buttonActive && renderer)
			renderer.material.SetColor("_Blend", Color.white * ((Mathf.Sin(Time.realtimeSinceStartup * blinkFrequency) + 2.5f) * 0.25f));
	}
}
