using System.Collections;

// Points at the shop after defeats in a row.
[System.Serializable]
public class ShopReminder : HudTutorial
{
	protected override bool StartsItself()
	{
		return true;
	}

	public override IEnumerator DoTutorial()
	{
		return DoLines(Profile.Tutorial.COUNT, "#SHOP_REMINDER_01");
	}
}
