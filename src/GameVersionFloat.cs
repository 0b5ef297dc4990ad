/// <summary>
/// Serializable wrapper around one float, set by the constructor and read back through GetValue.
/// </summary>
[System.Serializable]
public class GameVersionFloat
{
	public float value;

	public GameVersionFloat(float v)
	{
		value = v;
	}

	public float GetValue()
	{
		return value;
	}
}
