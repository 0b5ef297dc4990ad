[System.Serializable]
public class TutorialScene : SceneDefs
{
}
