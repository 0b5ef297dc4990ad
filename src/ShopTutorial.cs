using System.Collections;

// Explains the shop the first time it opens with coins enough to buy.
[System.Serializable]
public class ShopTutorial : HudTutorial
{
	protected override bool StartsItself()
	{
		return true;
	}

	public override IEnumerator DoTutorial()
	{
		return DoLines(Profile.Tutorial.SHOP, "#SHOP_TUT_01", "#SHOP_TUT_02");
	}
}
