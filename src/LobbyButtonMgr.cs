// The lobby's own buttons: Start and the booster slots, by their Lobby.lobbyTag.
[System.Serializable]
public class LobbyButtonMgr : ButtonExMgr
{
	public override void OnButtonPressed(ButtonEx button)
	{
		if (!OnPressedCommon(button) || Lobby.instance == null)
			return;
		int i = System.Array.IndexOf(Lobby.lobbyTag, button.buttonTag);
		if (i < 0)
			return;
		if (Lobby.lobbyButtonIndex[i] == LobbyElement.TAP_HERE_BUTTON)
			Lobby.instance.OnStart();
		else
			Lobby.instance.OnBooster(i);
	}
}
