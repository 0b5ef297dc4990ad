/// <summary>
/// Holds a wind type together with a minimum and a maximum time, marked serializable.
/// </summary>
[System.Serializable]
public class WindData
{
	public WindType type;
	public float minTime;
	public float maxTime;

	public WindData(WindType type, float minTime, float maxTime)
	{
		this.type = type;
		this.minTime = minTime;
		this.maxTime = maxTime;
	}
}
