using System.Collections;

// The spring stage's base: on the profile's first assault the hand shows how to work the
// slingshot until the first rock flies or the assault ends.
[System.Serializable]
public class TutorialScene : SceneDefs
{
	public override void BeginAssault()
	{
		base.BeginAssault();
		if (!SaveData.instance.CurrentProfile().GetTutorial(Profile.Tutorial.SLINGSHOT))
			StartCoroutine(DoSlingshotHand());
	}

	public virtual IEnumerator DoSlingshotHand()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		int rocks = profile.GetStat((int)Profile.Stat.ROCK_TOTAL);
		GlobalObj.instance.SpawnHand();
		while (profile.GetStat((int)Profile.Stat.ROCK_TOTAL) == rocks && assaultState != AssaultState.END)
			yield return null;
		if (profile.GetStat((int)Profile.Stat.ROCK_TOTAL) != rocks)
			profile.OnTutorial(Profile.Tutorial.SLINGSHOT, false);
		GlobalObj.instance.HideHand();
	}
}
