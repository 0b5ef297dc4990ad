/// <summary>
/// Serializable pair of a Rock.RockType and a float value, both set by the constructor.
/// </summary>
[System.Serializable]
public class RockData
{
	public Rock.RockType type;
	public float value;

	public RockData(Rock.RockType type, float value)
	{
		this.type = type;
		this.value = value;
	}
}
