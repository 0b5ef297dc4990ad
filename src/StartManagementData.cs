[System.Serializable]
public class StartManagementData
{
}
