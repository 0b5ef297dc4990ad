using UnityEngine;
using System.Collections.Generic;

// The fan of a lobby slot: one button per booster the profile owns and may put in this slot.
[System.Serializable]
public class LobbyBoosterButtonMgr : FanSpreadButtonMgr
{
	public int slot;
	bool dirty;

	public virtual void Init(int slot)
	{
		this.slot = slot;
		rootButton = GetComponent(typeof(LobbyBoosterButton)) as ButtonEx;
	}

	// A booster is offered when at least one is owned, the level allows it and no other slot holds it.
	public virtual void SetupBoosterButton()
	{
		dirty = false;
		for (int i = 0; i < buttons.Length; i++)
			if (buttons[i])
				Destroy(buttons[i].gameObject);
		Profile profile = SaveData.instance.CurrentProfile();
		Profile.Booster[] disabled = GlobalObj.instance.GetDisableBoosters();
		List<ButtonEx> fan = new List<ButtonEx>();
		for (int i = 0; i < (int)Profile.Booster.COUNT; i++)
		{
			if (profile.GetBoosterCount(i) <= 0 || !Profile.CheckDisabledBoosters(i, disabled) || !profile.CheckValidBoosterSlot(slot, (Profile.Booster)i))
				continue;
			GameObject go = new GameObject(name + "_" + ConstData.instance.booster[i].name);
			go.AddComponent(typeof(BoxCollider));
			LobbyBoosterButton button = go.AddComponent(typeof(LobbyBoosterButton)) as LobbyBoosterButton;
			button.Init(transform, i, fan.Count + 1, null, ConstData.instance.booster[i].name, BoosterIconAdjust.BoosterPlacement.LOBBY);
			button.SetButtonMgr(this);
			button.buttonActive = false;
			go.transform.localScale = Vector3.zero;
			fan.Add(button);
		}
		buttons = fan.ToArray();
		buttonCount = buttons.Length;
	}

	// Another slot's choice changed what this one may offer; the fan is rebuilt once it is folded.
	public virtual void SetDirty()
	{
		dirty = true;
	}

	// The first lobby with a booster in a slot shows, once no other tutorial is up, where boosters
	// are picked.
	public override void UpdateButtons(float delta)
	{
		if (dirty && !spreadOut)
			SetupBoosterButton();
		Profile profile = SaveData.instance.CurrentProfile();
		if (((LobbyBoosterButton)rootButton).booster != Profile.Booster.COUNT && !profile.GetTutorial(Profile.Tutorial.BOOSTER_LOBBY) && GlobalObj.instance.hudTut == null)
		{
			profile.OnTutorial(Profile.Tutorial.BOOSTER_LOBBY, false);
			BoosterTutorial tut = GlobalObj.instance.OnBoosterTutorial();
			tut.Initialize(false);
			tut.StartCoroutine(tut.OnBoosterLobbyReward(rootButton.gameObject));
		}
		base.UpdateButtons(delta);
	}

	public override void OnSpreadOut()
	{
		if (Lobby.instance != null)
			Lobby.instance.OnSpreadOut(slot);
	}

	public override void OnSpreadIn()
	{
		if (Lobby.instance != null)
			Lobby.instance.OnSpreadIn(slot);
	}

	public override void OnFanButtonPressed(ButtonEx button)
	{
		StartSpreadIn();
		OnSpreadIn();
		if (Lobby.instance != null)
			Lobby.instance.OnBoosterSelected(slot, button.buttonTag);
	}
}
