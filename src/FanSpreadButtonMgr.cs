using UnityEngine;
using System.Collections;

// A root button with a fan of buttons behind it: tapping the root spreads the fan out over an arc
// above it and tapping it again folds the fan back in; tapping a fan button reports it.
[System.Serializable]
public class FanSpreadButtonMgr : ButtonExMgr
{
	public int buttonCount;
	public bool disabledSpread;
	public float spreadRadius = 2.5f;
	public float spreadAngle = 120f;
	public float spreadTime = 0.25f;
	protected ButtonEx rootButton;
	protected ButtonEx[] buttons = new ButtonEx[0];
	protected bool spreadOut;

	// The root may belong to another manager as well; the fan still answers its taps.
	protected override bool Owns(ButtonEx button)
	{
		return button == rootButton || base.Owns(button);
	}

	public override void OnButtonPressed(ButtonEx button)
	{
		if (!OnPressedCommon(button))
			return;
		if (button == rootButton)
			OnRootPressed();
		else
			OnFanButtonPressed(button);
	}

	// A fan of one button or none has nothing to spread.
	public virtual void OnRootPressed()
	{
		if (spreadOut)
		{
			StartSpreadIn();
			OnSpreadIn();
		}
		else if (!disabledSpread && buttonCount > 1)
		{
			StartSpreadOut();
			OnSpreadOut();
		}
	}

	public virtual void OnFanButtonPressed(ButtonEx button)
	{
	}

	public virtual void OnSpreadOut()
	{
	}

	public virtual void OnSpreadIn()
	{
	}

	public virtual void StartSpreadOut()
	{
		spreadOut = true;
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].buttonActive = true;
			MoveButton(buttons[i], FanPosition(i), Vector3.one);
		}
	}

	public virtual void StartSpreadIn()
	{
		spreadOut = false;
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].buttonActive = false;
			MoveButton(buttons[i], Vector3.zero, Vector3.zero);
		}
	}

	// Evenly over spreadAngle, centred above the root: three buttons sit at -60, 0 and 60 degrees
	// with the default angle, one button straight above.
	public virtual Vector3 FanPosition(int i)
	{
		float a = buttons.Length > 1 ? (i / (float)(buttons.Length - 1) - 0.5f) * spreadAngle * Mathf.Deg2Rad : 0f;
		return new Vector3(Mathf.Sin(a), Mathf.Cos(a), -0.1f) * spreadRadius;
	}

	void MoveButton(ButtonEx button, Vector3 localPos, Vector3 scale)
	{
		GameObject go = button.gameObject;
		iTween.Stop(go);
		iTween.MoveTo(go, new Hashtable { { "x", localPos.x }, { "y", localPos.y }, { "z", localPos.z }, { "islocal", true }, { "time", spreadTime } });
		iTween.ScaleTo(go, new Hashtable { { "x", scale.x }, { "y", scale.y }, { "z", scale.z }, { "time", spreadTime } });
	}
}
