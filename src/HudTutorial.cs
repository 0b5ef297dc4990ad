using UnityEngine;
using System.Collections;

// The tutorial overlay: a dimming filter, the princess who talks, a text line and its buttons.
// Subclasses override the hooks that play one tutorial. It runs in real time, as tutorials also
// play while the game is paused.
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
	public Transform text;
	public float textSize = 12f;
	public float textFontSize = 0.3f;
	public int textLineCount = 2;
	// Typing speed, and how long a typed line stays before the next may come.
	public float charTime = 0.03f;
	public float readTime = 1.5f;
	public float buttonTime = 0.2f;
	ShopTextData textData;
	int textSequence;
	bool okPressed;

	// The parts are the children Filter, Princess and Text where the inspector left them unset.
	// The filter starts dimmed when b is true, clear otherwise, and lets touches through until a
	// tutorial enables its collider; the princess waits off screen.
	public virtual void Initialize(bool b)
	{
		if (!filter)
			filter = transform.Find("Filter");
		if (!filterCol)
			filterCol = filter.collider;
		if (filterCol)
			filterCol.enabled = b;
		filter.renderer.material.color = new Color(0f, 0f, 0f, b ? filterInitAlpha : 0f);
		if (!princess)
			princess = transform.Find("Princess");
		if (!princessAnim)
			princessAnim = princess.animation;
		princessInitPos = princess.position;
		princess.position = princessInitPos + new Vector3(16f, 0f, 0f);
		if (!text)
			text = transform.Find("Text");
		text.localPosition += GetTextOffset();
		textData = new ShopTextData(text, textSize, textFontSize, textLineCount);
		HideText();
		InitButtons();
	}

	public virtual void InitButton(HudTutButtonData data, string name, string text)
	{
		Transform trans = transform.Find(name);
		data.button = trans.GetComponent(typeof(ButtonEx)) as ButtonEx;
		data.button.SetButtonMgr(this);
		data.button.buttonActive = false;
		data.buttonInitScale = trans.localScale;
		data.textData = new ShopTextData(trans, 3f, textFontSize, 1);
		data.textData.SetText(text);
		trans.localScale = Vector3.zero;
		trans.gameObject.SetActive(false);
	}

	public virtual void InitOkButton()
	{
		if (okButton == null)
		{
			okButton = new HudTutButtonData();
			InitButton(okButton, "OkButton", LocMgr.GetText("#OK"));
		}
	}

	// She walks in from off screen right, where the tutorials send her at the end.
	public virtual void InitPrincess()
	{
		princess.position = princessInitPos + new Vector3(16f, 0f, 0f);
		iTween.MoveTo(princess.gameObject, new Hashtable { { "x", princessInitPos.x }, { "time", 0.4f }, { "ignoretimescale", true } });
	}

	public virtual void PrincessIdle()
	{
		if (princessAnim)
			princessAnim.Play("Idle");
	}

	public virtual void PrincessTalk()
	{
		if (princessAnim)
			princessAnim.Play("Talk");
	}

	// Types the line, then leaves it readTime to be read; a newer line, HideText or the OK button
	// cuts it short. The princess idles once the line is typed.
	public virtual IEnumerator ShowText(string line)
	{
		int sequence = ++textSequence;
		Debug.Log(GetType().Name + ": " + line);
		textData.SetText(line);
		string full = textData.main.text;
		float start = Time.realtimeSinceStartup;
		for (int n = 0; n < full.Length; n = (int)((Time.realtimeSinceStartup - start) / charTime))
		{
			textData.main.text = full.Substring(0, n);
			yield return null;
			if (sequence != textSequence || okPressed)
				yield break;
		}
		textData.main.text = full;
		PrincessIdle();
		for (start = Time.realtimeSinceStartup; Time.realtimeSinceStartup - start < readTime; )
		{
			yield return null;
			if (sequence != textSequence || okPressed)
				yield break;
		}
	}

	public virtual void HideText()
	{
		textSequence++;
		textData.main.text = string.Empty;
	}

	public virtual void ShowOkButton()
	{
		StartCoroutine(ShowButton(okButton));
	}

	public virtual void HideOkButton()
	{
		StartCoroutine(HideButton(okButton));
	}

	public virtual IEnumerator WaitForOkButton()
	{
		while (!okPressed)
			yield return null;
	}

	// The button scales in and answers once it is whole; showing the OK button clears an earlier
	// press.
	public virtual IEnumerator ShowButton(HudTutButtonData button)
	{
		if (button == okButton)
			okPressed = false;
		GameObject go = button.button.gameObject;
		go.SetActive(true);
		Vector3 scale = button.buttonInitScale;
		iTween.ScaleTo(go, new Hashtable { { "x", scale.x }, { "y", scale.y }, { "z", scale.z }, { "time", buttonTime }, { "ignoretimescale", true } });
		yield return StartCoroutine(Util.WaitForRealTime(buttonTime));
		button.button.buttonActive = true;
	}

	public virtual IEnumerator HideButton(HudTutButtonData button)
	{
		button.button.buttonActive = false;
		GameObject go = button.button.gameObject;
		iTween.ScaleTo(go, new Hashtable { { "x", 0f }, { "y", 0f }, { "z", 0f }, { "time", buttonTime }, { "ignoretimescale", true } });
		yield return StartCoroutine(Util.WaitForRealTime(buttonTime));
		go.SetActive(false);
	}

	// The tutorials GlobalObj's factories make without starting them play at once.
	protected virtual bool StartsItself()
	{
		return false;
	}

	public override void Start()
	{
		if (StartsItself())
		{
			Initialize(false);
			OnTutorial();
		}
	}

	public override void Update()
	{
		UpdateButtons(Time.deltaTime);
	}

	public override void OnButtonPressed(ButtonEx button)
	{
		if (OnPressedCommon(button) && okButton != null && button == okButton.button)
			okPressed = true;
	}

	public virtual void OnDestroy()
	{
		if (GlobalObj.instance && GlobalObj.instance.hudTut == this)
			GlobalObj.instance.OnHudTutEnd();
	}

	// A plain tutorial, seen once (COUNT: none is marked): the title scrolls out, the princess says
	// the lines, OK closes it.
	public virtual IEnumerator DoLines(Profile.Tutorial tutorial, params string[] keys)
	{
		if (tutorial != Profile.Tutorial.COUNT)
			SaveData.instance.CurrentProfile().OnTutorial(tutorial, false);
		GlobalObj.instance.menuPlankData.ScrollOutTitle();
		OverlayIn();
		yield return StartCoroutine(Util.WaitForRealTime(0.4f));
		for (int i = 0; i < keys.Length; i++)
		{
			PrincessTalk();
			yield return StartCoroutine(ShowText(LocMgr.GetText(keys[i])));
		}
		ShowOkButton();
		yield return StartCoroutine(WaitForOkButton());
		HideOkButton();
		yield return StartCoroutine(OverlayOut());
	}

	// The filter dims and blocks touches behind it; the princess walks in.
	protected virtual void OverlayIn()
	{
		filterCol.enabled = true;
		iTween.ColorTo(filter.gameObject, new Hashtable { { "a", filterInitAlpha }, { "time", 0.33f }, { "ignoretimescale", true } });
		InitPrincess();
	}

	// The line goes, the princess walks out and the filter clears; then the overlay is destroyed.
	protected virtual IEnumerator OverlayOut()
	{
		HideText();
		iTween.MoveTo(princess.gameObject, new Hashtable { { "x", princessInitPos.x + 16f }, { "time", 0.4f }, { "ignoretimescale", true } });
		filterCol.enabled = false;
		iTween.ColorTo(filter.gameObject, new Hashtable { { "a", 0f }, { "time", 0.33f }, { "ignoretimescale", true } });
		yield return StartCoroutine(Util.WaitForRealTime(0.4f));
		Destroy(gameObject);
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
