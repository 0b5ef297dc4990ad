using System.Collections;

// Explains trophies when the first one is won.
[System.Serializable]
public class TrophyTutorial : HudTutorial
{
	protected override bool StartsItself()
	{
		return true;
	}

	public override IEnumerator DoTutorial()
	{
		return DoLines(Profile.Tutorial.TROPHY_TUTORIAL, "#TROPHY_TUT_01", "#TROPHY_TUT_02");
	}
}
