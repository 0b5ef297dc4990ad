[System.Serializable]
public class ShopTutorial : HudTutorial
{
}
