[System.Serializable]
public class LobbyButtonMgr : ButtonExMgr
{
}
