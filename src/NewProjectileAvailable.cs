/*
 * Shows a princess dialog that announces a new projectile, then moves the game on to the next
 * level. DoTutorial runs as one coroutine: it dims the screen with a filter fade, brings in the
 * princess, and shows text. The first time, it shows four lines and then the OK button. On later
 * runs, it shows the OK button and only the first line. After OK is pressed, it reverses the fade,
 * drops down the winner menu, proceeds to the next level and destroys its own GameObject.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NewProjectileAvailable : HudTutorial
{		
	public override void OnTutorial()
    {
        // The whole sequence runs over many frames, so this call returns at once while DoTutorial
        // continues.
        StartCoroutine(DoTutorial());
    }
	
	public override IEnumerator DoTutorial()
    {
        // The profile is fetched before any waits, and its tutorial flag is read later to pick the
        // long or short branch.
        Profile profile = SaveData.instance.CurrentProfile();
        yield return StartCoroutine(Util.WaitForRealTime(0.5f));
        if (GlobalObj.instance.menuPlankData != null)
        {
            GlobalObj.instance.menuPlankData.ScrollOutTitle();
        }
        if (filterCol)
        {
            filterCol.enabled = true;
        }
        // The "ignoretimescale" key lets the fade run even when Time.timeScale is zero. The 0.33 s
        // wait after it matches the fade time, so the princess appears only once the filter is
        // dimmed.
        Hashtable fadeInArgs = new Hashtable();
        fadeInArgs.Add("a", filterInitAlpha);
        fadeInArgs.Add("time", 0.33f);
        fadeInArgs.Add("ignoretimescale", true);
        iTween.ColorTo(filter.gameObject, fadeInArgs);
        yield return StartCoroutine(Util.WaitForRealTime(0.33f));
        // Start Tutorial
        InitPrincess();
        PrincessIdle();
        yield return StartCoroutine(Util.WaitForRealTime(0.4f));
        PrincessTalk();
        // The flag is saved before the four lines are shown. If the sequence is cut short, the
        // next run still takes the short branch.
        if (!profile.GetTutorial(Profile.Tutorial.NEW_PROJECTILE))
        {
            SaveData.instance.CurrentProfile().OnTutorial(Profile.Tutorial.NEW_PROJECTILE, true);
            yield return StartCoroutine(ShowText(LocMgr.GetText("#NEW_PROJECTILE_TUT_01")));
            PrincessTalk();
            yield return StartCoroutine(ShowText(LocMgr.GetText("#NEW_PROJECTILE_TUT_02")));
            PrincessTalk();
            yield return StartCoroutine(ShowText(LocMgr.GetText("#NEW_PROJECTILE_TUT_03")));
            PrincessTalk();
            yield return StartCoroutine(ShowText(LocMgr.GetText("#NEW_PROJECTILE_TUT_04")));
            ShowOkButton();
        }
        else
        {
        	// On repeat runs the OK button appears before the text, so the player can dismiss at
        	// once.
        	ShowOkButton();
        	yield return StartCoroutine(ShowText(LocMgr.GetText("#NEW_PROJECTILE_TUT_01")));
        }
        yield return StartCoroutine(WaitForOkButton());
        HideText();
        HideOkButton();
        Hashtable moveOutArgs = new Hashtable();
        // This moves the princess 16 units to the right of its starting x over 0.4 s, the reverse
        // of its entry.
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
        fadeOutArgs.Add("ignoretimescale", true);
        iTween.ColorTo(filter.gameObject, fadeOutArgs);
        yield return StartCoroutine(Util.WaitForRealTime(0.33f));
        // The winner menu is shown only after the filter has faded out. The 0.5 s wait lets
        // "ShowMenu" play before the level advances and this object is destroyed, which ends the
        // coroutine.
        GlobalObj.instance.DropDownShow(MenuPlankData.MenuPlankMode.PLANK_WINNER);
        GlobalObj.instance.dropDown.animation.Play("ShowMenu");
        GlobalObj.instance.dropDown.animation["ShowMenu"].speed = 1.0f;
        yield return StartCoroutine(Util.WaitForRealTime(0.5f));
        GlobalObj.instance.OnLevelEndProceedToNextOne();
        GameObject.Destroy(gameObject);
    }
}
