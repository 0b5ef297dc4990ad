/// <summary>
/// Serializable wrapper around one bool, set by the constructor and read back through GetValue.
/// </summary>
[System.Serializable]
public class GameVersionBool
{
	public bool value;

	public GameVersionBool(bool v)
	{
		value = v;
	}

	public bool GetValue()
	{
		return value;
	}
}
