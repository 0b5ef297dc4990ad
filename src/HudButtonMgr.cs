/*
 * Sends presses of enabled buttons, once ButtonExMgr.OnPressedCommon allows them, to a shop, the
 * lobby shop or back handling, chosen by buttonTag; an unmatched tag does nothing.
 */
using UnityEngine;

[System.Serializable]
public class HudButtonMgr : ButtonExMgr
{
	public override void OnButtonPressed(ButtonEx button)
	{
		if(button && (button.buttonEnabled==true))
		{
			if(ButtonExMgr.OnPressedCommon(button) == false) return;
			
			if( button.buttonTag == "StageSelectShopShortcut" )
			{
				GlobalObj.instance.OnShowShop(ShopType.STAGE_SELECT_SHOP);
			}
			else if( button.buttonTag == "LevelSelectShopShortcut" )
			{
				GlobalObj.instance.OnShowShop(ShopType.LEVEL_SELECT_SHOP);
			}
			else if(  button.buttonTag == "LevelEndShopShortcut" )
			{
				// At level end, endless assault mode opens its own shop instead of the level-end
				// shop.
				GlobalObj.instance.OnShopHit( GlobalObj.instance.IsEndlessAssault() ? ShopType.ENDLESS_ASSAULT_SHOP : ShopType.LEVEL_END_SHOP);
			}
			else if(  button.buttonTag == "LoobyShopShortcut" )
			{
				if(Lobby.instance != null) Lobby.instance.OnShop();
			}
			else if(  button.buttonTag == "Back" )
			{
				OnBackPressed();
			}
		}
	}

	/// <summary>
	/// Returns true only when GlobalObj accepts a back action and has handled it.
	/// </summary>
	public override bool OnBackPressed()
	{
		if(GlobalObj.instance.IsBackButtonActive())
		{
			GlobalObj.instance.OnBack();
			return true;
		}
		
		return false;
	}
}
