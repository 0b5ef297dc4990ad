[System.Serializable]
public class TrophyTutorial : HudTutorial
{
}
