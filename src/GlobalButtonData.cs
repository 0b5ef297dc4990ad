/// <summary>
/// A group of drop-down button records, plus pressedButton, which starts at -1, outside every
/// buttonData index.
/// </summary>
[System.Serializable]
public class GlobalButtonData
{
	public DropDownButtonData[] buttonData;
	public int pressedButton = -1;
}
