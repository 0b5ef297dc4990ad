// The in-game pause button: a touch goes through GlobalObj's pause modes (pause, skip, or a request
// kept while the button is disabled).
[System.Serializable]
public class PauseButton : ColObject
{
	public override bool OnTouch()
	{
		GlobalObj.instance.OnPauseHit();
		return true;
	}
}
