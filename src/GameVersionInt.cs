/// <summary>
/// Serializable wrapper around one int, set by the constructor and read back through GetValue.
/// </summary>
[System.Serializable]
public class GameVersionInt
{
	public int value;

	public GameVersionInt(int v)
	{
		value = v;
	}

	public int GetValue()
	{
		return value;
	}
}
