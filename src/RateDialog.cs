using UnityEngine;
using System.Collections;

// Asks for a rating: Yes opens the store page and is not asked again, Later closes it.
[System.Serializable]
public class RateDialog : HudTutorial
{
	//IMPORTANT: set your store page when sending your app to the store
	public string storeUrl = "market://details?id=YOUR_PACKAGE_NAME";
	HudTutButtonData laterButton;
	int answer;

	protected override bool StartsItself()
	{
		return true;
	}

	public override void InitButtons()
	{
		okButton = new HudTutButtonData();
		InitButton(okButton, "OkButton", LocMgr.GetText("#RATE_YES"));
		laterButton = new HudTutButtonData();
		InitButton(laterButton, "NoButton", LocMgr.GetText("#RATE_LATER"));
	}

	public override IEnumerator DoTutorial()
	{
		OverlayIn();
		PrincessTalk();
		StartCoroutine(ShowText(LocMgr.GetText("#RATE_TEXT")));
		StartCoroutine(ShowButton(okButton));
		StartCoroutine(ShowButton(laterButton));
		while (answer == 0)
			yield return null;
		if (answer > 0)
		{
			SaveData.instance.CurrentProfile().SetProperty((int)Profile.Property.RATED, 1);
			GlobalObj.instance.OnSave();
			Application.OpenURL(storeUrl);
		}
		StartCoroutine(HideButton(okButton));
		StartCoroutine(HideButton(laterButton));
		yield return StartCoroutine(OverlayOut());
	}

	public override void OnButtonPressed(ButtonEx button)
	{
		if (OnPressedCommon(button))
			answer = button == okButton.button ? 1 : -1;
	}
}
