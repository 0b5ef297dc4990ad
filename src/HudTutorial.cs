using UnityEngine;
using System.Collections;

// The tutorial overlay: a dimming filter, the princess who talks, a text line and its buttons.
// Subclasses override the hooks that play one tutorial.
[System.Serializable]
public class HudTutorial : ButtonExMgr
{
	public HudTutButtonData okButton;
	public Transform filter;
	public Collider filterCol;
	public float filterInitAlpha = 0.5f;
	public Transform princess;
	public Animation princessAnim;
	public Vector3 princessInitPos;

	public virtual void Initialize(bool b)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void InitButton(HudTutButtonData data, string name, string text)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void InitOkButton()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void InitPrincess()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void PrincessIdle()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void PrincessTalk()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual IEnumerator ShowText(string text)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void HideText()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void ShowOkButton()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void HideOkButton()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual IEnumerator WaitForOkButton()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual IEnumerator ShowButton(HudTutButtonData button)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual IEnumerator HideButton(HudTutButtonData button)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public override void OnButtonPressed(ButtonEx button)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void InitButtons()
	{
		InitOkButton();
	}

	public virtual void InitNoButton()
	{
	}

	protected virtual Vector3 GetTextOffset()
	{
		return Vector3.zero;
	}

	public virtual void OnTutorial()
	{
		StartCoroutine(DoTutorial());
	}

	public virtual IEnumerator DoTutorial()
	{
		yield break;
	}

	public virtual IEnumerator OnOptIn()
	{
		yield break;
	}

	public virtual void OnShowVideo()
	{
	}

	public virtual void OnSkipVideo()
	{
	}

	public virtual IEnumerator OnBoosterReward(GameObject booster)
	{
		yield break;
	}

	public virtual IEnumerator OnBoosterLobbyReward(GameObject booster)
	{
		yield break;
	}

	public virtual IEnumerator OnAdBonus()
	{
		yield break;
	}
}
