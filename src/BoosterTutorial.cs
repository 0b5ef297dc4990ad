/*
 * Runs three modal tutorial sequences as coroutines: each fades in a dimming filter, shows the
 * princess with localized or ad-supplied text, waits for the OK button, then reverses the steps
 * and destroys this object, so one instance runs only one sequence. Every wait uses real time and
 * every iTween call sets ignoretimescale, so the sequences keep running while game time is
 * stopped. The two booster sequences lift the booster just in front of the filter for the duration
 * and put it back at its saved depth at the end.
 */
using System.Collections;

using UnityEngine;

[System.Serializable]
public class BoosterTutorial : HudTutorial
{
	protected override Vector3 GetTextOffset() { return new Vector3(0,5,0); }

	public override IEnumerator OnBoosterReward(GameObject booster)
	{
		// The plank audio is silenced for the tutorial and restarted at the end only when the
		// current profile has audio enabled.
		if(GlobalObj.instance.menuPlankData != null)
			GlobalObj.instance.menuPlankData.planksDownPrefab.audio.Stop();
		yield return StartCoroutine(Util.WaitForRealTime(0.5f));		//let booster go away from current loaded level, so player can see it
		
		Transform boosterTrans = booster.transform;
		// The saved depth restores the booster's place at the end; for a filter at z 5 the booster
		// is drawn at z 4.9, just in front of it.
		float depthBak = boosterTrans.position.z;
		boosterTrans.position = new Vector3(boosterTrans.position.x,boosterTrans.position.y,filter.position.z-0.1f);
		
		if(GlobalObj.instance.menuPlankData != null)
			GlobalObj.instance.menuPlankData.ScrollOutTitle();
		if(filterCol) filterCol.enabled = true;
		// The 0.33 s fade to the filter's starting alpha matches the 0.33 s real-time wait that
		// follows, so the princess appears only once the screen is dimmed.
		iTween.ColorTo(filter.gameObject, new Hashtable{{"a", filterInitAlpha},{"time", 0.33f},{"ignoretimescale", true}});
		yield return StartCoroutine(Util.WaitForRealTime(0.33f));

		InitPrincess();
		PrincessIdle();
		
		yield return StartCoroutine(Util.WaitForRealTime(0.4f));		//let princess walk in
		PrincessTalk();
		yield return StartCoroutine(ShowText(LocMgr.GetText("#BOOSTER_TUT_01")));

		// The OK button appears before the second text starts, and that text is started without
		// waiting, so the player can tap OK while it is still being shown.
		ShowOkButton();

		PrincessTalk();
		StartCoroutine(ShowText(LocMgr.GetText("#BOOSTER_TUT_02")));

		yield return StartCoroutine(WaitForOkButton());
		 
		HideText();
		HideOkButton();
		
		// The princess leaves by sliding 16 units to the right of her starting x.
		iTween.MoveTo(princess.gameObject, new Hashtable{{"x", princessInitPos.x+16},{"time", 0.4f},{"ignoretimescale", true}});
		// The filter's collider is on only while the filter is visible.
		if(filterCol) filterCol.enabled = false;
		iTween.ColorTo(filter.gameObject, new Hashtable{{"a", 0f},{"time", 0.33f},{"ignoretimescale", true}});
		yield return StartCoroutine(Util.WaitForRealTime(0.33f));
		
		// The booster goes back to the depth saved before it was lifted.
		boosterTrans.position = new Vector3(boosterTrans.position.x,boosterTrans.position.y,depthBak);
		if( SaveData.instance.CurrentProfile().AudioEnabled() && GlobalObj.instance.menuPlankData != null )
			GlobalObj.instance.menuPlankData.planksDownPrefab.audio.Play();
		
		Destroy(gameObject);
	}

	public override IEnumerator OnBoosterLobbyReward(GameObject booster)
	{
		yield return null;	//wait one frmae for booster to be scaled down
		Transform boosterTrans = booster.transform;
		float depthBak = boosterTrans.position.z;
		// The booster goes 0.1 in front of the filter so it stays visible above the dimmed screen.
		boosterTrans.position = new Vector3(boosterTrans.position.x,boosterTrans.position.y,filter.position.z-0.1f);
		
		if(GlobalObj.instance.menuPlankData != null)
			GlobalObj.instance.menuPlankData.ScrollOutTitle();
		if(filterCol) filterCol.enabled = true;
		iTween.ColorTo(filter.gameObject, new Hashtable{{"a", filterInitAlpha},{"time", 0.33f},{"ignoretimescale", true}});
		yield return StartCoroutine(Util.WaitForRealTime(0.33f));
		
		InitPrincess();
		PrincessIdle();
		
		yield return StartCoroutine(Util.WaitForRealTime(0.4f));		//let princess walk in
		PrincessTalk();
		yield return StartCoroutine(ShowText(LocMgr.GetText("#BOOSTER_TUT_03")));
		
		ShowOkButton();
		
		PrincessTalk();
		StartCoroutine(ShowText(LocMgr.GetText("#BOOSTER_TUT_04")));
		
		yield return StartCoroutine(WaitForOkButton());
		
		HideText();
		HideOkButton();
		
		iTween.MoveTo(princess.gameObject, new Hashtable{{"x", princessInitPos.x+16},{"time", 0.4f},{"ignoretimescale", true}});
		if(filterCol) filterCol.enabled = false;
		iTween.ColorTo(filter.gameObject, new Hashtable{{"a", 0f},{"time", 0.33f},{"ignoretimescale", true}});
		yield return StartCoroutine(Util.WaitForRealTime(0.33f));
		
		boosterTrans.position = new Vector3(boosterTrans.position.x,boosterTrans.position.y,depthBak);

		Destroy(gameObject);
	}
	
	public override IEnumerator OnAdBonus()
	{
		// Without a bonus prefab, or if instantiation fails, the coroutine ends quietly and this
		// object is not destroyed.
		GameObject bonusPrefab = UnityAdsMgr.instance.GetBonusPrefab();
		if(bonusPrefab == null) yield break;
		
		GameObject bonusGO = Instantiate(bonusPrefab) as GameObject;
		if(bonusGO == null) yield break;
		Transform bonus = bonusGO.transform;
		
		yield return null;	//wait for one frame for the booster to be scaled down

		//disable escape key
		GlobalObj.instance.DisableBackButton(true);
		
		bonus.parent = transform;
		// The bonus is parented here at triple scale and 0.1 in front of the filter, starts at y
		// -30 and springs up to y -3.
		bonus.localScale = new Vector3(3,3,3);
		bonus.position = filter.position;

		bonus.position = new Vector3(bonus.position.x,bonus.position.y,bonus.position.z-0.1f);
		bonus.position = new Vector3(bonus.position.x,-30,bonus.position.z);
		
		iTween.MoveTo(bonus.gameObject, new Hashtable{{"y", -3f},{"easeType","spring"},
			{"time", 0.33f}, {"ignoretimescale", true}});
		
		ShowOkButton();
		
		if(GlobalObj.instance.menuPlankData != null)
			GlobalObj.instance.menuPlankData.ScrollOutTitle();
		if(filterCol) filterCol.enabled = true;
		iTween.ColorTo(filter.gameObject, new Hashtable{{"a", filterInitAlpha},{"time", 0.33f},{"ignoretimescale", true}});
		// The description text starts without waiting, so OK can be tapped at once.
		StartCoroutine(ShowText(UnityAdsMgr.instance.GetDescription()));

		yield return StartCoroutine(WaitForOkButton());
		
		HideText();
		HideOkButton();
		
		// The bonus drops back to y -30 before the back button is re-enabled and both objects are
		// destroyed.
		iTween.MoveTo(bonus.gameObject, new Hashtable{{"y", -30f},
			{"time", 0.33f}, {"ignoretimescale", true}});
		if(filterCol) filterCol.enabled = false;
		iTween.ColorTo(filter.gameObject, new Hashtable{{"a", 0f},{"time", 0.33f},{"ignoretimescale", true}});
		yield return StartCoroutine(Util.WaitForRealTime(0.33f));
		
		//re-enable escape
		GlobalObj.instance.DisableBackButton(false);
		
		Destroy(bonusGO);
		Destroy(gameObject);
	}
}
