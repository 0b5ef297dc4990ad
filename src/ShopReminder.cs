[System.Serializable]
public class ShopReminder : HudTutorial
{
}
