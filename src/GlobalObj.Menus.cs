/*
 * Runs the menu and HUD side of play. This covers per-frame button picking by raycast from the HUD
 * camera, the blink and fade of button highlights, the pause and skip button state machine, and
 * the level-end flow that records stats, awards coins and shows the result plank before a restart,
 * next level or return to the menus. UpdateButtons is the per-frame entry: it calls
 * UpdateButtonState, which calls ComputeSelectedButton and then UpdateButtonMat for each entry. A
 * button is reported only when input is released over the same index that was pressed. Presses
 * made while the pause button is in a disabled mode are held in flags, and SetPauseMode replays
 * them when the matching enabled mode arrives. Pausing saves the speed into bakTimeSpeed and
 * zeroes timeSpeed; resume, next level and hiding the HUD with a shop open restore it, and every
 * unpause path sets pauseReason to COUNT.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class GlobalObj : MonoBehaviour
{
    /// <summary>
    /// Polls the settings plank buttons each frame and acts on the index UpdateButtons returns,
    /// which is -1 when nothing was released. The case numbers are indices into
    /// settingsButtonData.buttonData, read from the hit Button's buttonType. Most branches call
    /// OnSave first, so profile changes are written before the screen changes or an external UI
    /// opens.
    /// </summary>
    public virtual void UpdateWaitForSettingsButton(float delta)
    {
        bool rightHanded = false;
        // The mask is a single bit shifted by menuButtonLayer, and masking with 31 keeps the shift
        // within 0..31; for example a layer of 8 gives the mask 256.
        switch (UpdateButtons(delta, settingsButtonData, 1 << (instance.menuButtonLayer & 31)))
        {
            case 0:
                OnSave();
                DisableButtons(settingsButtonData.buttonData);
                menuPlankData.SetupMenuPlanks(MenuPlankData.MenuPlankMode.PLANK_PROFILE);
                menuPlankData.OnMenuPlanksButtonHit();
                break;
            case 1:
                // Flips the stored handedness, then pushes the new value to both the planks and
                // the profile so the two stay in step.
                rightHanded = !SaveData.instance.CurrentProfile().IsRightHanded();
                menuPlankData.SetRightHand(rightHanded);
                SaveData.instance.CurrentProfile().SetRightHanded(rightHanded);
                menuPlankData.OnMenuPlanksButtonHit();
                break;
            case 2:
                OnSave();
                OnCredits();
                break;
            case 3:
                OnSave();
                if (SaveData.instance != null)
                    SaveData.instance.ShowAchievementUI();
                break;
            case 4:
                OnSave();
                if (SaveData.instance != null)
                    SaveData.instance.ShowLeaderboardsUI();
                break;
            case 5:
                // Restore runs as a coroutine because it polls for completion over several frames.
                StartCoroutine_Auto(OnRestoreIAP());
                break;
            case 6:
                // Steps to the next audio setting, then copies the profile's sound and music flags
                // onto the planks so the plank display matches the profile.
                NextAudioSettings();
                menuPlankData.SetAudioEnabled(SaveData.instance.CurrentProfile().AudioEnabled(),
                    SaveData.instance.CurrentProfile().MusicEnabled());
                // rightHanded is only set in case 1, so within this case it is always false and
                // bgMusicPlaying is left untouched.
                if (rightHanded)
                    bgMusicPlaying = false;
                menuPlankData.OnMenuPlanksButtonHit();
                break;
            case 7:
                OnDisclaimer();
                break;
        }
    }

    /// <summary>
    /// Starts a restore and shows a dialog with no buttons while polling RestoreFinished once per
    /// frame. It then reports the outcome and waits for the player to accept it. Only after that do
    /// ProcessRestore and the save run.
    /// </summary>
    public virtual IEnumerator OnRestoreIAP()
    {
        IAP.RestoreCompletedTransactions();
        var finalMsg = LocMgr.GetText("#CONNECTING");
        instance.InitDialog(finalMsg, DialogButtonConfig.SHOW_NONE);
        // The loop has no limit, so the connecting dialog stays up until RestoreFinished reports
        // true.
        while (!IAP.RestoreFinished())
            yield return null;
        Debug.Log("Restore Finished");
        // RESTORE_ERROR formats the error into the localized text; any state other than RESTORE_ERROR
        // or RESTORE_OK leaves the message empty, so no result dialog is shown.
        switch (IAP.restoreState)
        {
            case IAP.RestoreState.RESTORE_ERROR:
                finalMsg = string.Format(LocMgr.GetText("#PURCHASE_FAILED"), IAP.lastRestoreError);
                break;
            case IAP.RestoreState.RESTORE_OK:
                finalMsg = LocMgr.GetText("#RESTORE_OK");
                break;
            default:
                finalMsg = string.Empty;
                break;
        }
        if (finalMsg != string.Empty)
        {
            instance.ShowDialog(finalMsg, null, null, DialogButtonConfig.SHOW_ACCEPT);
            // Yielding on WaitForDialog keeps ProcessRestore and OnSave from running until the
            // result dialog has been closed.
            yield return StartCoroutine(instance.WaitForDialog());
        }
        IAP.ProcessRestore();
        OnSave();
    }

    public virtual void OnAchievements()
    {
        SaveData.instance.ShowAchievementUI();
    }

    public virtual void OnLeaderboards()
    {
        Leaderboard.ShowLeaderboardUI();
    }

    /// <summary>
    /// Disables the settings buttons first so they can't be hit while the credits play, then
    /// switches the planks to credits mode and starts hiding them.
    /// </summary>
    public virtual void OnCredits()
    {
        DisableButtons(settingsButtonData.buttonData);
        menuPlankData.SetupMenuPlanks(MenuPlankData.MenuPlankMode.PLANK_CREDITS);
        StartMenuPlanksHide();
        MainMenu.instance.OnCredits();
    }

    /// <summary>
    /// Uses the credits plank mode as well, so pressing back from the disclaimer goes through the
    /// PLANK_CREDITS case in OnMenuReturnHit and returns to settings.
    /// </summary>
    public virtual void OnDisclaimer()
    {
        DisableButtons(settingsButtonData.buttonData);
        menuPlankData.SetupMenuPlanks(MenuPlankData.MenuPlankMode.PLANK_CREDITS);
        StartMenuPlanksHide();
        MainMenu.instance.OnDisclaimer();
    }

    /// <summary>
    /// Walks the transform tree depth first and links each Button whose buttonTag matches an entry
    /// in buttonNames to the customButtonData slot with the same index. It creates the slot if it
    /// is null and writes that index into the Button's buttonType. The renderer of every Button
    /// object is switched off, matched or not, so highlights start hidden. A tag listed twice fills
    /// both slots with the same object, and buttonType ends at the later index. customButtonData
    /// must be at least as long as buttonNames.
    /// </summary>
    public virtual void RecursiveInitializeCustomMenu(Transform trans, DropDownButtonData[] customButtonData,
        string[] buttonNames)
    {
        var num = 0;
        GameObject obj = null;
        num = 0;
        while (num < trans.childCount)
        {
            var child = trans.GetChild(num);
            // Children are visited before their parent's own Button check, so deeper buttons are
            // registered first.
            RecursiveInitializeCustomMenu(child, customButtonData, buttonNames);
            var button = (Button)child.gameObject.GetComponent(typeof(Button));
            if (button)
            {
                obj = child.gameObject;
                if (obj.renderer)
                    obj.renderer.enabled = false;
                int nameIndex;
                nameIndex = 0;
                while (nameIndex < buttonNames.Length)
                {
                    if (button.buttonTag == buttonNames[nameIndex])
                    {
                        if (customButtonData[nameIndex] == null)
                            customButtonData[nameIndex] =
                                new DropDownButtonData();
                        customButtonData[nameIndex].obj = obj;
                        button.buttonType = nameIndex;
                    }
                    nameIndex++;
                }
            }
            num++;
        }
    }

    /// <summary>
    /// Returns the index of the button released this frame while still over the button that was
    /// pressed, or -1. The press itself is recorded in ComputeSelectedButton. Any release clears
    /// pressedButton, so dragging off a button cancels it. Example: press on 2, drag to 3 and
    /// release gives -1; press and release on 2 gives 2 and plays the release sound.
    /// </summary>
    public virtual int UpdateButtons(float delta, GlobalButtonData customButtonData, int layer)
    {
        selectedButton = UpdateButtonState(delta, customButtonData, layer);
        bool released;
        // With touch input, the HUD input manager's release flag is used; GetInputUp is the
        // fallback when no manager exists.
        if (touchInput)
        {
            if (InputMgr.instance) released = InputMgr.instance.hudTouchReleased;
            else released = GetInputUp();
        }
        else
        {
            released = GetInputUp();
        }
        int num;
        if (released)
        {
            if (selectedButton >= 0 && customButtonData.pressedButton == selectedButton)
            {
                customButtonData.pressedButton = -1;
                if (selectedButton >= 0)
                    AudioMgr.instance.PlayClip(SoundType.MENU_RELEASE);
                num = selectedButton;
                return num;
            }
            customButtonData.pressedButton = -1;
        }
        num = -1;
        return num;
    }

    /// <summary>
    /// Casts a ray from the HUD camera at the input position against the given layer mask. It
    /// returns the hit Button's buttonType if that entry is active, otherwise -1. On the frame the
    /// input goes down it plays the push sound and stores the index as pressedButton, which
    /// UpdateButtons compares on release.
    /// </summary>
    public virtual int ComputeSelectedButton(GlobalButtonData customButtonData, int layer)
    {
        bool hasInput = false;
        Vector2 vector;
        if (InputMgr.instance && touchInput)
        {
            // Once the touch has been released, the previous selection is returned unchanged, so
            // UpdateButtons can still match it against pressedButton on that frame.
            if (InputMgr.instance.hudTouchReleased)
                return selectedButton;
            hasInput = InputMgr.instance.HudInput();
            vector = InputMgr.instance.GetHudInputPosition();
        }
        else if (!touchInput || GetInput())
        {
            hasInput = true;
            vector = GetInputPos();
        }
        if (hasInput)
        {
            Ray ray;
            RaycastHit hitInfo;
            ray = instance.currentHudCam.ScreenPointToRay(GetInputPos());
            hitInfo = default(RaycastHit);
            if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layer))
            {
                var button =
                    (Button)hitInfo.transform.gameObject.GetComponent(typeof(Button));
                if (button)
                {
                    // buttonType is parsed and used directly as an index into buttonData, so it
                    // must be a valid index for that array; values below zero are rejected.
                    var num = UnityBuiltins.parseInt(button.buttonType);
                    if (num >= 0 && customButtonData.buttonData[num].active)
                    {
                        if (GetInputDown())
                        {
                            AudioMgr.instance.PlayClip(SoundType.MENU_PUSH);
                            customButtonData.pressedButton = num;
                        }
                        return num;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Gets the selection from ComputeSelectedButton, then updates every non-null entry. An active
    /// button that is selected or blinking pulses. Any other button with a positive onFactor,
    /// inactive ones included, fades toward zero at buttonCoolDownSpeed per second. A null
    /// buttonData array returns -1 without reading input at all.
    /// </summary>
    public virtual int UpdateButtonState(float deltaTime, GlobalButtonData customButtonData, int layer)
    {
        if (customButtonData.buttonData == null)
            return -1;
        int num;
        num = 0;
        float factor;
        factor = 0f;
        var selected = ComputeSelectedButton(customButtonData, layer);
        var highlighted = false;
        num = 0;
        while (num < customButtonData.buttonData.Length)
        {
            if (customButtonData.buttonData[num] == null)
            {
                num++;
                continue;
            }
            if (customButtonData.buttonData[num].active)
            {
                if (selected == num || customButtonData.buttonData[num].blinking)
                {
                    // The pulse is (sin(t·f) + 2.5) · 0.25, which stays between 0.375 and 0.875,
                    // so a highlighted button never goes dark; for example, sin = 0 gives 0.625.
                    UpdateButtonMat(num,
                        (Mathf.Sin(buttonBlinkTime * buttonSelectBlinkFrequency) + 2.5f) * 0.25f,
                        customButtonData.buttonData);
                    // buttonBlinkTime is shared and advances once per highlighted button in the
                    // loop, so with two highlighted buttons it grows by twice the delta each
                    // frame.
                    buttonBlinkTime += deltaTime;
                    highlighted = true;
                }
                else if (!(customButtonData.buttonData[num].onFactor <= 0))
                {
                    // Example: onFactor 0.5, delta 0.1 and cool-down speed 2 give 0.3. A result
                    // below zero is clamped to 0, and UpdateButtonMat then hides the renderer.
                    factor = customButtonData.buttonData[num].onFactor -
                           deltaTime * buttonCoolDownSpeed;
                    if (!(factor >= 0))
                        factor = 0f;
                    UpdateButtonMat(num, factor, customButtonData.buttonData);
                }
            }
            else if (!(customButtonData.buttonData[num].onFactor <= 0))
            {
                factor = customButtonData.buttonData[num].onFactor - deltaTime * buttonCoolDownSpeed;
                if (!(factor >= 0))
                    factor = 0f;
                UpdateButtonMat(num, factor, customButtonData.buttonData);
            }
            num++;
        }
        // The time resets only when nothing is highlighted, so each new highlight starts its pulse
        // from sin(0).
        if (!highlighted)
            buttonBlinkTime = 0f;
        return selected;
    }

    /// <summary>
    /// Stores the factor on the entry and drives its renderer. A factor of zero or less hides the
    /// renderer; a positive factor shows it and sets the material's _Blend colour to white scaled
    /// by the factor. Null entries are skipped, and entries without an object or renderer only keep
    /// the stored factor.
    /// </summary>
    public virtual void UpdateButtonMat(int i, float factor, DropDownButtonData[] customButtonData)
    {
        if (customButtonData[i] != null)
        {
            customButtonData[i].onFactor = factor;
            if (customButtonData[i].obj && customButtonData[i].obj.renderer)
                if (!(factor > 0))
                {
                    customButtonData[i].obj.renderer.enabled = false;
                }
                else
                {
                    customButtonData[i].obj.renderer.enabled = true;
                    // Reading renderer.material in Unity gives the renderer its own material
                    // instance, so the tint doesn't reach other objects that share the material.
                    customButtonData[i].obj.renderer.material.SetColor("_Blend",
                        Color.white * customButtonData[i].onFactor);
                }
        }
    }

    /// <summary>
    /// Sets the pause button's mode and which in-game pause graphic is visible: index 0 for the
    /// pause modes and index 1 for the skip modes. A request flagged while the mode was disabled is
    /// replayed when the matching enabled mode arrives, instead of redrawing the graphics. Setting
    /// the current mode again only clears the request flags.
    /// </summary>
    public virtual void SetPauseMode(PauseButtonMode mode)
    {
        int num;
        num = 0;
        bool visible;
        visible = default(bool);
        if (mode == PauseButtonMode.PAUSE_DISABLED)
        {
            if (this.pauseButtonMode != mode)
            {
                this.pauseButtonMode = mode;
                pauseRequested = false;
                skipRequested = false;
            }
        }
        else if (mode == PauseButtonMode.PAUSE_SKIP_DISABLED ||
                 mode == PauseButtonMode.PAUSE_SKIP)
        {
            if (this.pauseButtonMode != mode)
            {
                this.pauseButtonMode = mode;
                // Example: a skip pressed in PAUSE_SKIP_DISABLED sets skipRequested, and switching
                // to PAUSE_SKIP then calls OnPauseSkipHit at once.
                if (this.pauseButtonMode == PauseButtonMode.PAUSE_SKIP && skipRequested)
                    OnPauseSkipHit();
                else
                    for (num = 0; num < inGamePauseTrans.Length; num++)
                        if (inGamePauseTrans[num] != null)
                        {
                            visible = num == 1;
                            inGamePauseTrans[num].renderer.enabled = visible;
                        }
            }
        }
        else if (mode == PauseButtonMode.PAUSE_PAUSE_DISABLED ||
                 mode == PauseButtonMode.PAUSE_PAUSE)
        {
            if (this.pauseButtonMode != mode)
            {
                this.pauseButtonMode = mode;
                if (this.pauseButtonMode == PauseButtonMode.PAUSE_PAUSE && pauseRequested)
                    OnPauseHit();
                else
                    for (num = 0; num < inGamePauseTrans.Length; num++)
                        if (inGamePauseTrans[num] != null)
                        {
                            visible = num == 0;
                            inGamePauseTrans[num].renderer.enabled = visible;
                        }
            }
        }
        // Both flags are cleared on every call, so a queued request lasts only until the next
        // SetPauseMode call, whether or not it was replayed.
        skipRequested = false;
        pauseRequested = false;
    }

    /// <summary>
    /// On return from the background, pauses only when auto-pause is on, time isn't already
    /// stopped, and the button is in one of the pause modes. In PAUSE_PAUSE_DISABLED, OnPauseHit
    /// only queues the request.
    /// </summary>
    public virtual void OnBackFromBG()
    {
        if (!autoPauseEnabled || !autoPauseEnabled || instance.timeSpeed == 0)
            return;
        switch (pauseButtonMode)
        {
            case PauseButtonMode.PAUSE_PAUSE_DISABLED:
            case PauseButtonMode.PAUSE_PAUSE:
                OnPauseHit();
                break;
        }
    }

    /// <summary>
    /// Routes a press of the in-game pause button by mode. Enabled modes act immediately, disabled
    /// modes only set a flag for SetPauseMode to replay, and PAUSE_DISABLED ignores the press.
    /// </summary>
    public virtual void OnPauseHit()
    {
        switch (pauseButtonMode)
        {
            case PauseButtonMode.PAUSE_PAUSE:
                OnPausePauseHit();
                break;
            case PauseButtonMode.PAUSE_SKIP:
                OnPauseSkipHit();
                break;
            case PauseButtonMode.PAUSE_SKIP_DISABLED:
                OnPauseSkipDisabledHit();
                break;
            case PauseButtonMode.PAUSE_PAUSE_DISABLED:
                OnPausePauseDisabledHit();
                break;
            case PauseButtonMode.PAUSE_DISABLED:
                break;
        }
    }

    public virtual void OnPauseSkipDisabledHit()
    {
        skipRequested = true;
    }

    public virtual void OnPausePauseDisabledHit()
    {
        pauseRequested = true;
    }

    /// <summary>
    /// Turns the booster manager back on, then forwards the skip to the scene when one exists.
    /// </summary>
    public virtual void OnPauseSkipHit()
    {
        ShowBoosterMgr(true);
        if (SceneDefs.instance)
            SceneDefs.instance.OnSkipHit();
    }

    /// <summary>
    /// Pauses play: stops sound loops, fades the music, hides the booster manager and saves the
    /// speed to restore. It then stops time and manager updates and opens the pause plank that
    /// matches the endless, challenge or normal mode.
    /// </summary>
    public virtual void OnPausePauseHit()
    {
        AudioMgr.instance.PlayLoops(false);
        MusicFadeTo(0.25f, 0.5f);
        ShowBoosterMgr(false);
        // When a booster manager exists and time is already stopped, timeSpeed is 0, so bakSpeed
        // is saved instead; otherwise the current timeSpeed is saved. OnResumeComplete later
        // copies bakTimeSpeed back.
        if (boosterMgr != null && !(instance.timeSpeed > 0))
            bakTimeSpeed = bakSpeed;
        else
            bakTimeSpeed = timeSpeed;
        instance.timeSpeed = 0;
        pauseReason = PauseReason.PAUSE_MENU;
        instance.mgrUpdate = false;
        if (IsEndlessAssault())
            StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_PAUSE);
        else if (IsChallenge())
            StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_PAUSE);
        else
            StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_PAUSE);
    }

    public virtual void CreateLevelEndShopShortcut()
    {
        InitializeShopShortcut("LevelEndShopShortcut");
        ShowShopShortcut(true);
    }

    /// <summary>
    /// Preloads the named content request, waits delay seconds through Util.WaitForRealTime, then
    /// sends it. OnLevelEnd starts this with 2 seconds on an eligible win and 2.5 seconds on a
    /// normal defeat.
    /// </summary>
    public virtual IEnumerator LevelEndContentRequest(string content, float delay)
    {
        UpsightMgr.PreloadContentRequest(content);
        yield return StartCoroutine(Util.WaitForRealTime(delay));
        UpsightMgr.SendContentRequest(content, false);
    }

    public virtual void OnSoldiersHappy()
    {
        AudioMgr.instance.PlayClip(SoundType.HAPPY_SOLDIERS);
    }

    /// <summary>
    /// Waits one frame, so the clearing happens on the frame after OnLevelEnd rather than inside
    /// it, then empties the viking manager, destroys all vehicles and stops manager updates.
    /// </summary>
    public virtual IEnumerator DoDisableLogic()
    {
        yield return null;
        if (SceneDefs.instance)
            SceneDefs.instance.GetMgr(MgrType.VIKING).Clear();
        VikingSpawnPoint.instance.DestroyAllVehicles();
        instance.mgrUpdate = false;
    }

    public virtual void ResetShopReminder()
    {
        // consecutiveDefeats rises with each normal-level defeat in OnLevelEnd and is cleared by a
        // normal-level win and by OnMenuHit.
        consecutiveDefeats = 0;
    }

    public virtual void CheckShopReminder()
    {
        if (ShowShopReminder())
            OnShopReminder();
    }

    /// <summary>
    /// Ends a level. It freezes the scene (no invasion, ambient and loops stopped, auto-pause off),
    /// updates assault stats, picks the result plank and coin reward by mode and outcome, sends the
    /// end-of-game events, credits the coins and saves. Every branch that adds a level reward takes
    /// levelCoins when the coin counter is on and levelPoints otherwise. A challenge instead adds
    /// its table reward, and only when OnChallengeSucceeded returns true.
    /// </summary>
    public virtual void OnLevelEnd(bool win)
    {
        onLevelEndScreen = true;
        pauseReason = PauseReason.LEVEL_END;
        DisableBackButton(true);
        if (Fortress.instance)
            Fortress.instance.canBeInvaded = false;
        if (SceneDefs.instance != null)
            SceneDefs.instance.OnStopAmbient();
        HideWarning();
        var profile = SaveData.instance.CurrentProfile();
        // ASSAULT_COUNT rises on every level end; ASSAULT_VICTORY_COUNT rises only on a win.
        SaveData.instance.CurrentProfile().AddStat((int)Profile.Stat.ASSAULT_COUNT, 1);
        if (win)
            SaveData.instance.CurrentProfile().AddStat((int)Profile.Stat.ASSAULT_VICTORY_COUNT, 1);
        ShowBoosterMgr(false);
        AudioMgr.instance.StopAllLoops();
        if (win)
        {
            instance.lastTutotial = -1;
            OnSoldiersHappy();
        }
        SceneDefs.instance.assaultState = AssaultState.END;
        autoPauseEnabled = false;
        LevelEndHideHUD();
        StopCoroutine("DoInvade");
        // After a won endless day, the viking manager and vehicles are left in place; every other
        // ending clears them a frame later through DoDisableLogic.
        if (!IsEndlessAssault() || (IsEndlessAssault() && !win))
            StartCoroutine_Auto(DoDisableLogic());
        // coinReward restarts from zero here, is added to by the branches below and is credited to
        // the profile once near the end.
        coinReward = 0;
        if (win)
        {
            StartCoroutine_Auto(PlayVictoryMusic());
            if (IsEndlessAssault())
            {
                coinReward += !coinCounterEnabled ? levelPoints.Get() : levelCoins.Get();
                UpsightMgr.SendContentRequest("endless_complete", false);
                OnEndlessAssaultDayEnd();
            }
            else if (IsChallenge())
            {
                UpsightMgr.SendContentRequest("challenge_complete", false);
                if (OnChallengeSucceeded())
                {
                    coinReward += ConstData.instance.challengeData[currentChallenge].reward;
                    // Example: a challenge whose reward is 0 shows PLANK_CHALLENGE_DONE, and one
                    // whose reward is 50 shows PLANK_CHALLENGE_DONE_COINS.
                    StartPausedDropDownShow(coinReward <= 0
                        ? MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_DONE
                        : MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_DONE_COINS);
                }
                else
                {
                    StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_SUCCESS);
                }
                waitForBlinkTime = 2f;
                waitForBlinkButton = 1;
            }
            else
            {
                coinReward += !coinCounterEnabled ? levelPoints.Get() : levelCoins.Get();
                ResetShopReminder();
                // After a normal win, the shop shortcut and the delayed content request appear
                // only when the player is at the maximum level and Shop.ShowShopTut returns false.
                victoryDropDownShown = SaveData.instance.CurrentProfile().GetPlayerLevel() >=
                                       ConstData.instance.GetMaxPlayerLevel() &&
                                       !Shop.ShowShopTut();
                if (victoryDropDownShown)
                {
                    CreateLevelEndShopShortcut();
                    StartCoroutine(LevelEndContentRequest("level_complete", 2f));
                }
                StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_WINNER, 1f, false, victoryDropDownShown);
                waitForBlinkTime = 2f;
                waitForBlinkButton = 1;
            }
        }
        else
        {
            waitForBlinkTime = 2f;
            waitForBlinkButton = 2;
            if (IsEndlessAssault())
            {
                coinReward += !coinCounterEnabled ? levelPoints.Get() : levelCoins.Get();
                UpsightMgr.SendContentRequest("endless_fail", false);
                // The endless score submitted is always levelPoints, even when coinReward was
                // taken from levelCoins.
                SaveData.instance.SubmitEndlessAssaultScore(levelPoints.Get());
                StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_END);
                instance.OnEndlessAssaultEnd();
            }
            else if (IsChallenge())
            {
                UpsightMgr.SendContentRequest("challenge_fail", false);
                StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_FAIL);
            }
            else
            {
                consecutiveDefeats++;
                StartCoroutine(LevelEndContentRequest("level_fail", 2.5f));
                coinReward += !coinCounterEnabled ? levelPoints.Get() : levelCoins.Get();
                // On a normal defeat victoryDropDownShown is set to true, so the shortcut is
                // always created and the loser plank always receives the flag.
                victoryDropDownShown = true;
                if (victoryDropDownShown)
                    CreateLevelEndShopShortcut();
                StartPausedDropDownShow(MenuPlankData.MenuPlankMode.PLANK_LOSER_REWARD, 1.0f, false,
                    victoryDropDownShown);
                waitForBlinkTime = 2f;
                waitForBlinkButton = 1;
            }
        }
        if (win)
        {
            if (IsChallenge())
                SendKontagentChallengeEvent("game_end", "game_over_screen_success", string.Empty);
            else
                SendKontagentStageEvent("game_end", "game_over_screen_success", coinReward.ToString());
        }
        else if (IsChallenge())
            SendKontagentChallengeEvent("game_end", "game_over_screen_failure", string.Empty);
        else if (IsEndlessAssault())
            SendKontagentEaEvent("game_end", "game_over_screen", coinReward.ToString());
        else
            SendKontagentStageEvent("game_end", "game_over_screen_failure", string.Empty);
        // Only a positive total is added; a reward of zero leaves the coins untouched.
        if (coinReward > 0)
            profile.AddCoins(coinReward);
        profile.SetProperty((int)Profile.Property.FIRST_LEVEL_PLAYED, 1);
        // On a normal-level defeat this calls CreateLevelEndShopShortcut again, after the call
        // inside the defeat branch, so the shortcut shows the coins just added.
        if (!win && !IsChallenge() && !IsEndlessAssault())
            CreateLevelEndShopShortcut();
        OnSave();
    }

    /// <summary>
    /// Counts how many of goals 0, 1 and 2 pass CheckGoal, giving 0 to 3 stars.
    /// </summary>
    public virtual int ComputeStarCount()
    {
        var count = 0;
        int goal;
        goal = 0;
        while (goal < 3)
        {
            if (CheckGoal(goal))
                count++;
            goal++;
        }
        return count;
    }

    /// <summary>
    /// Picks one of two victory clips at random and waits for the clip's length. It then switches
    /// to the looping end music only if the same clip is still set. WaitForSeconds follows
    /// Time.timeScale.
    /// </summary>
    public virtual IEnumerator PlayVictoryMusic()
    {
        SetMusic(UnityEngine.Random.Range(0f, 1f) <= 0.5f ? "Victory_02" : "Victory_01", false);
        if (musicAudioSource.clip != null)
        {
            var audioClip = musicAudioSource.clip;
            yield return new WaitForSeconds(musicAudioSource.clip.length);
            // Comparing with the saved clip stops the end loop from replacing music that something
            // else set during the wait.
            if (musicAudioSource.clip == audioClip)
                instance.SetMusic("Vikings_loop_Endmusic", true, 1.5f);
        }
    }

    /// <summary>
    /// Follows the same pattern as PlayVictoryMusic with the single defeat clip.
    /// </summary>
    public virtual IEnumerator PlayDefeat()
    {
        instance.SetMusic("Defeat_01", false);
        if (musicAudioSource.clip != null)
        {
            var audioClip = musicAudioSource.clip;
            yield return new WaitForSeconds(musicAudioSource.clip.length);
            if (musicAudioSource.clip == audioClip)
                instance.SetMusic("Vikings_loop_Endmusic", true, 1.5f);
        }
    }

    /// <summary>
    /// Reverses OnPausePauseHit's audio and booster changes and starts hiding the pause plank. Time
    /// speed is not restored here; OnResumeComplete copies bakTimeSpeed back.
    /// </summary>
    public virtual void OnResumeHit()
    {
        AudioMgr.instance.PlayLoops(true);
        MusicFadeTo(1f, 1f);
        ShowBoosterMgr(true);
        StartPausedDropDownHide(true, OnPlanksHidden.WAIT_FOR_PAUSE);
        instance.ShowInGameHudLayer(0.5f);
    }

    /// <summary>
    /// With a shop open, hides the drop-down, restores time and starts closing the shop at once,
    /// then after 0.45 seconds does the follow-up that onHidden names. Without a shop, onHidden is
    /// passed to StartPausedDropDownHide. Callers that yield on this coroutine wait the 0.45
    /// seconds only in the shop case.
    /// </summary>
    public virtual IEnumerator OnHideHUD(OnPlanksHidden onHidden)
    {
        if (shop != null)
        {
            HideDropDown();
            pauseReason = PauseReason.COUNT;
            instance.timeSpeed = bakTimeSpeed;
            StartCoroutine_Auto(OnCloseShop());
            yield return new WaitForSeconds(0.45f);
            // Values not listed here, such as WAIT_FOR_PAUSE, do nothing after the shop closes.
            switch (onHidden)
            {
                case OnPlanksHidden.LOAD_NEXT_LEVEL:
                    OnLoadNextLevel();
                    dropDownMenuState = DropDownMenuState.DISABLED;
                    break;
                case OnPlanksHidden.SHOP_SHORTCUT_DESTROY:
                    DestroyShopShortcut();
                    break;
                case OnPlanksHidden.NONE:
                    DestroyShopShortcut();
                    break;
            }
        }
        else
        {
            StartPausedDropDownHide(false, onHidden);
        }
    }

    public virtual void OnFadeBackComplete(object obj)
    {
        hudCamera.EnableRenderer(true);
    }

    /// <summary>
    /// Leaves the level-end screen. It releases the shortcut and coin locks, starts the HUD camera
    /// fade with OnFadeBackComplete as the callback that re-enables its renderer, and hides the HUD
    /// with LOAD_NEXT_LEVEL as the follow-up.
    /// </summary>
    public virtual void OnNextLevelHit()
    {
        UnlockShopShortcut();
        RestoreLockCoins();
        DisableBackButton(false);
        onLevelEndScreen = false;
        ShowShopShortcut(false);
        hudCamera.StartFadeOut(OnFadeBackComplete, null);
        StartCoroutine_Auto(OnHideHUD(OnPlanksHidden.LOAD_NEXT_LEVEL));
        SetHudLayer(HudLayer.IN_GAME, false);
    }

    public virtual void OnResumeCompleteCB(object obj)
    {
        instance.OnResumeComplete();
    }

    /// <summary>
    /// Ends a pause: re-enables the input camera, resets pauseReason and puts the saved time speed
    /// and manager updates back.
    /// </summary>
    public virtual void OnResumeComplete()
    {
        if (InputMgr.instance)
            InputMgr.instance.currentCam.enabled = true;
        pauseReason = PauseReason.COUNT;
        instance.timeSpeed = bakTimeSpeed;
        instance.mgrUpdate = true;
    }

    /// <summary>
    /// Restarts the current level or endless run, or does nothing if ConstData.instance.CheckCRC
    /// returns false. timeSpeed, bakTimeSpeed and Time.timeScale are all set to 1 before the HUD
    /// hide is awaited. The restart itself runs only after that wait.
    /// </summary>
    public virtual IEnumerator OnRestartHit()
    {
        if (!ConstData.instance.CheckCRC())
            yield break;
        UnlockShopShortcut();
        RestoreLockCoins();
        AudioMgr.instance.StopAllLoops();
        HideWarning();
        // Music keeps playing when restarting from the level-end screen, and stops when restarting
        // from pause.
        if (onLevelEndScreen)
            onLevelEndScreen = false;
        else
            StopMusic();
        SaveData.instance.CurrentProfile().SelectBoosters(instance.GetDisableBoosters());
        ShowShopShortcut(false);
        autoPauseEnabled = false;
        if (SceneDefs.instance)
            SceneDefs.instance.OnAbortScene();
        LevelEndHideHUD();
        DisableBackButton(false);
        pauseReason = PauseReason.COUNT;
        instance.timeSpeed = 1f;
        bakTimeSpeed = 1f;
        Time.timeScale = 1f;
        yield return StartCoroutine(OnHideHUD(OnPlanksHidden.NONE));
        if (IsEndlessAssault())
        {
            InitializeEndlessAssaultMode();
            LoadEndlessFirstAssault();
        }
        else
        {
            instance.RestartLevel();
        }
        if (SceneDefs.instance != null)
            SceneDefs.instance.OnStopAmbient();
    }

    /// <summary>
    /// Restores the saved time speed and hides the drop-down with LOAD_NEXT_LEVEL as the follow-up;
    /// OnMenuReturnHit uses it for the level-update plank.
    /// </summary>
    public virtual void OnNextLevel()
    {
        DisableBackButton(false);
        pauseReason = PauseReason.COUNT;
        instance.timeSpeed = bakTimeSpeed;
        StartPausedDropDownHide(false, OnPlanksHidden.LOAD_NEXT_LEVEL);
    }

    /// <summary>
    /// Handles the back action for the plank on screen. The shop closes, settings saves and hides,
    /// credits returns to settings, and stats and profile return to their parent planks. Any other
    /// plank is hidden, with the star animation stopped first on result planks. Nothing happens if
    /// the CRC check fails, and an open dialog is flagged for abort before the switch.
    /// </summary>
    public virtual void OnMenuReturnHit()
    {
        if (!ConstData.instance.CheckCRC())
            return;
        onLevelEndScreen = false;
        ShowBoosterMgr(false);
        if (SceneDefs.instance)
            SceneDefs.instance.OnAbortScene();
        if (dialog)
            dialogAbort = true;
        switch (menuPlankData.menuPlankMode)
        {
            case MenuPlankData.MenuPlankMode.PLANK_SHOP:
                StartDropDownHide(true);
                StartCoroutine_Auto(OnCloseShop());
                break;
            case MenuPlankData.MenuPlankMode.PLANK_LEVEL_UPDATE:
                OnNextLevel();
                break;
            case MenuPlankData.MenuPlankMode.PLANK_SETTINGS:
                DisableButtons(settingsButtonData.buttonData);
                OnSave();
                StartDropDownHide(true);
                break;
            case MenuPlankData.MenuPlankMode.PLANK_CREDITS:
                MainMenu.instance.OnCreditsEnd();
                StartDropDownShow(MenuPlankData.MenuPlankMode.PLANK_SETTINGS);
                break;
            case MenuPlankData.MenuPlankMode.PLANK_STATS:
                MainMenu.instance.OnProfileStatsEnd();
                StartDropDownShow(MenuPlankData.MenuPlankMode.PLANK_PROFILE);
                break;
            case MenuPlankData.MenuPlankMode.PLANK_PROFILE:
                DisableButtons(profileButtonData.buttonData);
                menuPlankData.SetupMenuPlanks(MenuPlankData.MenuPlankMode.PLANK_SETTINGS);
                menuPlankData.OnMenuPlanksButtonHit();
                break;
            default:
            {
                if (menuPlankData.menuPlankMode == MenuPlankData.MenuPlankMode.PLANK_WINNER ||
                    menuPlankData.menuPlankMode == MenuPlankData.MenuPlankMode.PLANK_LOSER_REWARD ||
                    menuPlankData.menuPlankMode == MenuPlankData.MenuPlankMode.PLANK_LEVEL_UPDATE)
                    StopCoroutine("DoAnimateStars");
                StartDropDownHide(false);
                break;
            }
        }
    }

    /// <summary>
    /// Leaves the level for a selection screen once the CRC check passes. It resets the last
    /// tutorial, level and stage to -1 and time to normal speed, and waits for the HUD to hide with
    /// the shortcut destroyed. It then loads the challenge, stage or level select by mode, ending
    /// an endless run first.
    /// </summary>
    public virtual IEnumerator OnMenuHit()
    {
        if (!ConstData.instance.CheckCRC())
            yield break;
        UnlockShopShortcut();
        RestoreLockCoins();
        AudioMgr.instance.StopAllLoops();
        HideWarning();
        ResetShopReminder();
        ShowShopShortcut(false);
        autoPauseEnabled = false;
        lastTutotial = -1;
        lastPlayedLevel = -1;
        lastPlayedStage = -1;
        DisableBackButton(false);
        pauseReason = PauseReason.COUNT;
        instance.timeSpeed = 1f;
        bakTimeSpeed = 1f;
        Time.timeScale = 1f;
        LevelEndHideHUD();
        yield return StartCoroutine(OnHideHUD(OnPlanksHidden.SHOP_SHORTCUT_DESTROY));
        if (IsChallenge())
            LoadChallengeSelect();
        else if (IsEndlessAssault())
        {
            EndEndlessAssault();
            LoadStageSelect();
        }
        else
        {
            LoadLevelSelect();
        }
        if (SceneDefs.instance != null)
            SceneDefs.instance.OnStopAmbient();
        StopMusic();
    }

    /// <summary>
    /// Shows or hides one HUD layer. Turning IN_GAME on also hides every child under the current
    /// rock and power-up roots while keeping the roots active. The door HP width setup and the HP
    /// bar show run for IN_GAME whether b is true or false. FADE ignores b and re-initialises the
    /// HUD camera; STARS and SETTINGS do nothing.
    /// </summary>
    public virtual void SetHudLayer(HudLayer hudLayer, bool b)
    {
        int num;
        num = 0;
        switch (hudLayer)
        {
            case HudLayer.FADE:
                if (hudCamera)
                    hudCamera.Init();
                break;
            case HudLayer.IN_GAME:
                inGameRoot.gameObject.SetActive(b);
                if (b)
                {
                    for (num = 0; num < inGameCurrentRockRoot.childCount; num++)
                        inGameCurrentRockRoot.GetChild(num).gameObject.SetActive(false);
                    inGameCurrentRockRoot.gameObject.SetActive(true);
                    for (num = 0; num < inGameCurrentPowerUpRoot.childCount; num++)
                        inGameCurrentPowerUpRoot.GetChild(num).gameObject.SetActive(false);
                    inGameCurrentPowerUpRoot.gameObject.SetActive(true);
                }
                SetupDoorHpWidth();
                ShowHP_Bar(true);
                break;
            case HudLayer.MENU_PLANKS:
                menuPlanksRoot.gameObject.SetActive(b);
                break;
            case HudLayer.DROP_DOWN:
                inGamePauseRoot.gameObject.SetActive(b);
                pauseMenuRoot.gameObject.SetActive(b);
                pauseMenuLoseRoot.gameObject.SetActive(b);
                pauseMenuWinRoot.gameObject.SetActive(b);
                break;
            case HudLayer.STARS:
                break;
            case HudLayer.SETTINGS:
                break;
            case HudLayer.SHOP_SHORTCUT:
                shopShortcutRoot.gameObject.SetActive(b);
                break;
            case HudLayer.STAR_COUNT:
                starCountRoot.gameObject.SetActive(b);
                break;
        }
    }

    public virtual void SetHudRootActive(bool b)
    {
        currentHudCam.gameObject.SetActive(b);
        hudRoot.gameObject.SetActive(b);
    }

    /// <summary>
    /// Switches the HUD to a whole mode by activating the HUD root and the layers that mode needs.
    /// Layers are only turned on here, except that MENU_DROP_DOWN turns IN_GAME off and
    /// HUD_DISABLED deactivates every child of the HUD root and the root itself. Nothing happens
    /// while there is no HUD camera.
    /// </summary>
    public virtual void SetHudMode(HudMode hudMode)
    {
        if (currentHudCam == null)
            return;
        int num;
        num = 0;
        switch (hudMode)
        {
            case HudMode.HUD_DISABLED:
                for (num = 0; num < hudRoot.childCount; num++)
                    hudRoot.GetChild(num).gameObject.SetActive(false);
                SetHudRootActive(false);
                dropDownMenuState = DropDownMenuState.DISABLED;
                break;
            case HudMode.FADE:
                SetHudRootActive(true);
                if (hudCamera)
                    hudCamera.Init();
                break;
            case HudMode.IN_GAME:
                SetHudRootActive(true);
                SetHudLayer(HudLayer.IN_GAME, true);
                HideInGameMsg();
                EnableCounter(false);
                EnableRadialCounter(false);
                DisablePowerUps();
                inGameHudLayerAlpha = 0;
                ShowInGameHudLayer();
                break;
            case HudMode.BRIEFING:
                SetHudRootActive(true);
                SetHudLayer(HudLayer.MENU_PLANKS, true);
                SetHudLayer(HudLayer.STARS, true);
                break;
            case HudMode.MENU_DROP_DOWN:
                SetHudRootActive(true);
                SetHudLayer(HudLayer.IN_GAME, false);
                SetHudLayer(HudLayer.MENU_PLANKS, true);
                SetHudLayer(HudLayer.DROP_DOWN, true);
                break;
            case HudMode.SHOP_SHORTCUT:
                SetHudRootActive(true);
                SetHudLayer(HudLayer.SHOP_SHORTCUT, true);
                break;
            case HudMode.STAR_COUNT:
                SetHudRootActive(true);
                SetHudLayer(HudLayer.STAR_COUNT, true);
                break;
            case HudMode.COUNT:
                break;
        }
    }
}
