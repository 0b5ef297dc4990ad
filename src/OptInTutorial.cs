/*
 * Asks the player whether to watch a video ad, with a yes button and a later button. OnOptIn dims
 * the screen, blocks the back button, and shows the princess and prompt with the two buttons
 * staggered. It then polls optInResult every frame. OnButtonPressed sets optInResult through
 * OnShowVideo or OnSkipVideo, which passes the choice on to the ad manager. Once an answer exists,
 * the dialog hides its parts, fades out, re-enables the back button and destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class OptInTutorial : HudTutorial
{
	/// <summary>
	/// AD_OPT_IN_COUNT is not a real answer; it marks that the player has not chosen yet.
	/// </summary>
	public enum AdOptInResult
    {
        AD_OPT_IN_YES,
        AD_OPT_IN_NO,
        AD_OPT_IN_COUNT
    }
    /// <summary>
    /// This stays AD_OPT_IN_COUNT from the constructor until a button handler sets it, and OnOptIn
    /// waits on that change.
    /// </summary>
    protected AdOptInResult         optInResult;
    protected HudTutButtonData      noButton;

    public OptInTutorial()
    {
        optInResult = AdOptInResult.AD_OPT_IN_COUNT;
    }

    /// <summary>
    /// Each init is guarded by a null check, so calling InitButtons again reuses the existing
    /// buttons instead of creating new ones.
    /// </summary>
    public override void    InitButtons()
    {
        InitOkButton();
        InitNoButton();
    }
    
    public override void    InitOkButton()
    {
        if (okButton == null)
        {
            okButton = new HudTutButtonData();
            InitButton(okButton, "OkButton", LocMgr.GetText("#RATE_YES"));
        }
    }
    
    public override void    InitNoButton()
    {
        if (noButton == null)
        {
            noButton = new HudTutButtonData();
            InitButton(noButton, "NoButton", LocMgr.GetText("#RATE_LATER"));
        }
    }

    public override IEnumerator   OnOptIn()
    {
        ShowOkButton();
        // The back button stays disabled until after the fade-out, just before the object is
        // destroyed.
        GlobalObj.instance.DisableBackButton(true);
        if (GlobalObj.instance.menuPlankData != null)
        {
            GlobalObj.instance.menuPlankData.ScrollOutTitle();
        }
        if (filterCol)
        {
            filterCol.enabled = true;
        }
        Hashtable fadeInArgs = new Hashtable();
        fadeInArgs.Add("a", filterInitAlpha);
        fadeInArgs.Add("time", 0.33f);
        iTween.ColorTo(filter.gameObject, fadeInArgs);
        // Start Tutorial
        InitPrincess();
        princessAnim.Play("Talk");
        PrincessTalk();
        // The text coroutine is not awaited, so both buttons appear while the prompt is still
        // being shown, 0.05 s apart.
        StartCoroutine(ShowText(LocMgr.GetText("#AD_OPT_IN")));
        yield return StartCoroutine(Util.WaitForRealTime(0.1f));
        StartCoroutine(ShowButton(okButton));
        yield return StartCoroutine(Util.WaitForRealTime(0.05f));
        StartCoroutine(ShowButton(noButton));
        // This yields one frame per check until optInResult leaves the sentinel value.
        while (optInResult == AdOptInResult.AD_OPT_IN_COUNT)
        {
        	yield return null;
        }
        HideText();
        StartCoroutine(HideButton(okButton));
        yield return StartCoroutine(Util.WaitForRealTime(0.05f));
        StartCoroutine(HideButton(noButton));
        Hashtable moveOutArgs = new Hashtable();
        moveOutArgs.Add("x", (princessInitPos.x + 16.0f));
        moveOutArgs.Add("time", 0.4f);
        moveOutArgs.Add("ignoretimescale", true);
        iTween.MoveTo(princess.gameObject, moveOutArgs);
        if (filterCol)
        {
            filterCol.enabled = false;
        }
        Hashtable fadeOutArgs = new Hashtable();
        fadeOutArgs.Add("a", 0.0f);
        fadeOutArgs.Add("time", 0.33f);
        iTween.ColorTo(filter.gameObject, fadeOutArgs);
        yield return StartCoroutine(Util.WaitForRealTime(0.33f));
        GlobalObj.instance.DisableBackButton(false);
        GameObject.Destroy(gameObject);
    }
    
    public override void    OnButtonPressed(ButtonEx button)
    {
        // Buttons are matched by reference against the two tutorial buttons; any other button is
        // ignored.
        if (button == okButton.button)
        {
            OnShowVideo();
        }
        else if (button == noButton.button)
        {
            OnSkipVideo();
        }
    }
    
    public override void    OnShowVideo()
    {
    	// The result is set to yes whether or not an ad can play, so the dialog always closes. The
    	// lobby opt-in and the video only happen when the ad manager exists and reports an ad
    	// ready.
    	optInResult = AdOptInResult.AD_OPT_IN_YES;
    	if ((UnityAdsMgr.instance != null) && UnityAdsMgr.instance.AdReady())
    	{
    		if (Lobby.instance != null)
    		{
    			Lobby.instance.SetAdOptIn();
    		}
	        UnityAdsMgr.instance.OnShowVideo();
        }
    }
    
    public override void    OnSkipVideo()
    {
        // The skip is recorded even when there is no ad manager, and the manager is told only if
        // it exists.
        optInResult = AdOptInResult.AD_OPT_IN_NO;
        if (UnityAdsMgr.instance != null)
        {
            UnityAdsMgr.instance.OnSkipVideo();
        }
    }
}
