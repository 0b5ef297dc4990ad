using UnityEngine;

[System.Serializable]
public class ButtonEx : MonoBehaviour
{
	public string buttonTag = string.Empty;
	public bool buttonEnabled = true;
	public bool buttonActive = true;
	public bool blinking;
	[HideInInspector]
	public ButtonExMgr buttonMgr;

	public virtual void SetButtonMgr(ButtonExMgr mgr)
	{
		buttonMgr = mgr;
	}
}
