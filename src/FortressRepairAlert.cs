/*
 * Shows a repair warning that grows and shifts from alertMinColor toward alertMaxColor as the
 * fortress door loses HP, and turns a tap on it into a repair dialog shown while time is paused.
 * Update recomputes size and colour only when door HP changes, then CheckToggle reports a press
 * when input is released, and OnFortressRepairWarningHit picks one of three dialogs: a free repair
 * when UnityAdsMgr.Revive returns true, a coin purchase when the profile has enough coins, or an
 * in-app gold offer otherwise. The dialog callbacks lead to OnFortressRepairEnd, which unpauses
 * and returns state to READY so a new press is accepted. Showing and hiding share a sequence
 * counter, so a delayed disable started by an old hide is dropped if the warning changed state
 * again during the wait.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FortressRepairAlert : ButtonExMgr
{
	#region Attributes

	/*------------------------------------------------------------------------
	 *			PREFABS
	 -------------------------------------------------------------------------*/
	public GameObject freeFortressRepairPrefab;
	public GameObject buyFortressRepairPrefab_AS;
	public GameObject buyFortressRepairPrefab_HG;
	public GameObject buyGoldPrefab;
	public GameObject hgPrefab;

		/// <summary>
		/// Held true while input stays over the warning; CheckToggle turns its release into a
		/// single press.
		/// </summary>
		private bool pressed;
		private Animation anim;
		private Transform warningTrans;
		#region Warning behaviour
			private bool repairEnabled = true;
			public GameVersionFloat warningMinFactor = new GameVersionFloat(0.25f);
			public GameVersionFloat warningMaxFactor = new GameVersionFloat(0.9f);
			public Vector2 alertScale = new Vector2(0.5f, 1f);
			public Color alertMinColor = new Color( 1f , 1f , 0 , 1 );
			public Color alertMaxColor = new Color( 1f , 0 , 0 , 1 ); 
			private Renderer warningRender;
			[System.Serializable]
			public enum FortressRepairAlertState {READY, PRESSED, COUNT}
			public FortressRepairAlertState state = FortressRepairAlertState.READY;
			/// <summary>
			/// Starting at -1 makes the first comparison in UpdateSizeAndMaterial differ from any
			/// non-negative door HP, forcing an initial update.
			/// </summary>
			private int lastHP = -1;
			#region Warning states
				[System.Serializable]
				public enum WarningState {WARNING_OFF, WARNING_IN, WARNING_OUT}
				private WarningState warningState = WarningState.WARNING_OFF;
				/// <summary>
				/// Incremented on every real state change; DelayedDisableWarning compares it to
				/// detect a newer show or hide during its wait.
				/// </summary>
				private int warningSequenceNumber = 0;
			#endregion
			public float minCoolDownTime = 3f;
		#endregion
		#region Dialog Attributes
			[System.NonSerialized]
			public static string[] textTypeElement = {"Dialog", "Current_Coins/Price_Text", "Dialog_02"};
			[System.NonSerialized]
			public static float[] textTypeSize = {15f, 4.1f, 12f};
			[System.NonSerialized]
			public static float[] textFontSize = {0.4f, 0.3f, 0.3f};
			[System.NonSerialized]
			public static int[] multiLineCount = {2, 1, 1};
			[System.Serializable]
			public enum DialogTextType {DIALOG, CURRENT_GOLD, DIALOG_02, COUNT}
			/// <summary>
			/// Filled by InitDialog from the current dialog; an entry whose child path is not found
			/// keeps its previous value.
			/// </summary>
			private ShopTextData[] textData = new ShopTextData[(int)DialogTextType.COUNT];
			private HighlightMesh highlight;
		#endregion

	#endregion

	private GameObject GetBuyGoldFortressRepair()
	{
		return buyGoldPrefab;
	}

	private GameObject GetBuyFortressRepair()
	{
		return buyFortressRepairPrefab_AS;
	}
	/// <summary>
	/// Disabling also hides the warning at once, and CheckToggle and OnFortressRepairWarningHit
	/// both refuse presses while disabled.
	/// </summary>
	override public void SetEnabled(bool b){
		repairEnabled = b;
		if(!repairEnabled){
			HideWarning();
		}
	}
	override public void Init(){
		InitWarning();
	}
	override public void Start()
	{
		// Uses the first Animation and Renderer found in the children; the renderer stays hidden
		// until ShowWarning enables it.
		anim = GetComponentInChildren(typeof(Animation)) as Animation;
		warningRender = GetComponentInChildren(typeof(Renderer)) as Renderer;
		warningTrans = transform.Find("Warning");
		if(warningRender){
			warningRender.enabled = false;
		}		
	}
	override public void Update(){
		// Runs before the press test so IsWarning reflects the current HP when CheckToggle checks
		// it.
		UpdateSizeAndMaterial();

		if (CheckToggle()){
			OnFortressRepairWarningHit();
		}
	}
	public virtual void UpdateSizeAndMaterial(){
		if(Fortress.instance != null){
			int cur_HP_door = Fortress.instance.GetDoorHP();
			if(cur_HP_door != lastHP){
				lastHP = cur_HP_door;
				float Door_Max_HP = Profile.GetFortressHP();
				// Fraction of HP lost: 0 at full HP, 1 at zero; Clamp01 keeps HP above the maximum
				// or below zero inside that range.
				float factor = 1.0f - Mathf.Clamp01((float)lastHP / Door_Max_HP);
				if(factor >= warningMinFactor.GetValue()){
					ShowWarning();
					
					// we will start from 0.25f splash usage
					factor = Mathf.Clamp01(Mathf.InverseLerp(warningMinFactor.GetValue(), warningMaxFactor.GetValue() , factor));
					
					// apply size
					float scale = Mathf.Lerp(alertScale.x, alertScale.y, factor);
					if(warningTrans){
						warningTrans.localScale = new Vector3(scale, scale, scale);
					}
					if(warningRender){
						warningRender.material.SetColor("_Emission", Color.Lerp(alertMinColor , alertMaxColor , factor));
					}
				}else{
					// Example: at 800 of 1000 HP the factor is 0.2, under a 0.25 minimum, so the
					// warning is hidden.
					HideWarning();
				}
			}
		}
	}
	/// <summary>
	/// Returns true only on the frame input is released after being held over the warning; any
	/// blocking condition clears pressed, so a later release does nothing.
	/// </summary>
	override public bool CheckToggle(){
		if(!repairEnabled || !IsWarning() || Fortress.instance.IsInvaded() || Time.timeScale == 0) {
			pressed = false;
		}
		else if(GetInput()){
			if(!collider) {
				// the object do not have collider, how is that even possible?
				pressed = true;
			}
			else {
				Ray ray = GlobalObj.instance.currentHudCam.ScreenPointToRay(GetInputPos());
				RaycastHit hit = default(RaycastHit);
				// While a dialog is open, a general raycast is used so a hit on another HUD object
				// such as the dialog itself does not count as a press; otherwise only this
				// collider is tested.
				if(state == FortressRepairAlertState.PRESSED){
					pressed = Physics.Raycast(ray , out hit , Mathf.Infinity);
					if(pressed){
						pressed = hit.transform ? hit.transform == transform : false;
					}else{
						pressed = !pressed;
					}
				}else{
					pressed = collider.Raycast(ray , out hit , Mathf.Infinity);
				}
			}
		} else if(pressed){
			pressed = false;
			return true;
		}
		return false;
	}
	/// <summary>
	/// A positive n pays from coins; the popup is closed and time unpaused in every case.
	/// </summary>
	public virtual void DoPurchaseBooster(int n, object param) {
		if (n > 0) {
			OnPayAndRepair();
		}
		
		// Always do OnFortressRepairEnd since there are now multiple direct purchase options
		OnFortressRepairEnd();
	}
	
	/// <summary>
	/// param carries the SKU that RequestIapAndRepair passed as onSelectData; when buying, closing
	/// is left to the coroutine.
	/// </summary>
	public virtual void DoIapBooster(int n, object param){
		if(n>0){
			string productSku = param as string;
			StartCoroutine(OnIapPayAndRepair(productSku));
		} else {
			OnFortressRepairEnd();
		}
	}
	
	/// <summary>
	/// Returns false without repairing when Pay refuses the price; a successful repair is saved
	/// immediately.
	/// </summary>
	public virtual bool OnPayAndRepair() {
		int price = ConstData.instance.booster[8].price.GetValue();
		Profile pf = SaveData.instance.CurrentProfile();
		if (pf.Pay(price)) {
			Fortress.instance.OnFortressRepair();
			SaveData.instance.Save();
			return true;
		}
		return false;
	}
	
	public virtual void DoAccept(int n, object param){
		OnFortressRepairEnd();
	}

	public virtual IEnumerator OnIapPayAndRepair(string productID)
	{
		IAP.VGPResult result = new IAP.VGPResult();
		// Waits for the store purchase coroutine to finish; OnVGP fills in result.
		yield return StartCoroutine(IAP.instance.OnVGP(productID, 1 , result)); //moved here from DoIapBooster, although the normal booster buy does not need this
		// A successful store purchase is followed by the coin payment; if either step fails an
		// error dialog appears, and its accept still ends the repair through DoAccept.
		if(result.Failed() || !OnPayAndRepair()) {
			ShowDialog(LocMgr.GetText("#INCORRECT_PURCHASE"), DoAccept, null, DialogButtonConfig.SHOW_ACCEPT, null);
		}
		else {
			OnFortressRepairEnd();
		}
	}
	
	public virtual void ShowDialog(string finalText, CompilerGenerated.DialogSelectCB onSelect, object onSelectData, DialogButtonConfig buttonConf, GameObject prefab)
	{
		ShowDialog(finalText, onSelect, onSelectData, buttonConf, prefab, string.Empty);
	}

	public virtual void ShowDialog(string finalText, CompilerGenerated.DialogSelectCB onSelect, object onSelectData, DialogButtonConfig buttonConf, GameObject prefab, string dialog2Text)
	{
		// right
		float hpRight = GlobalObj.instance.GetHpTransRightPos();
		Vector3 pos = transform.position;
		// Only z moves, to the HUD camera's z plus 1.5; x and y stay at the alert's position.
		pos.z = GlobalObj.instance.hudCamera.transform.position.z + 1.5f;
		StartCoroutine(GlobalObj.instance.ShowDialog(string.Empty, pos, onSelect, onSelectData, buttonConf, GlobalObj.g_DefDialogPos, GlobalObj.instance.hudHandleLayer, prefab));
		// Texts are filled only if GlobalObj already holds a dialog object once the coroutine
		// above has started.
		if (GlobalObj.instance.dialog != null)
		{
			InitDialog(finalText, SaveData.instance.CurrentProfile().GetCoins(), dialog2Text);
		}
		GlobalObj.instance.SetHpTransRightPos(hpRight);
		
		// The highlight is created on the Accept button inside InitDialog; ForceHighlight does
		// nothing when none exists.
		ForceHighlight();
	}
	/// <summary>
	/// Free repair path with no payment; after repairing it clears the ads bonus when a UnityAdsMgr
	/// exists.
	/// </summary>
	public virtual void DoConfirmBooster(int n, object param){
		if (n > 0) {
			Fortress.instance.OnFortressRepair();
			
			if(UnityAdsMgr.instance != null)			
				UnityAdsMgr.instance.ClearBonus();
		}
		
		OnFortressRepairEnd();
	}

	public virtual void RequestConfirmationAndRepair()
	{
		string text = LocMgr.GetText("#REPAIR_FOR_FREE");
		
		ShowDialog(text, DoConfirmBooster, null, DialogButtonConfig.SHOW_BOTH, freeFortressRepairPrefab);
	}
	
	public virtual void RequestPayAndRepair(int purchaseCost)
	{
		GameObject prefab;
		Profile profile = SaveData.instance.CurrentProfile();
		// The price is inserted into the localized text with string.Format, and the empty
		// dialog2Text blanks the second text line.
		string text = string.Format(LocMgr.GetText("#REPAIR_CONFIRMATION"), purchaseCost);
		string dialog2Text = string.Empty;
		prefab = GetBuyFortressRepair();
		
		ShowDialog(text, DoPurchaseBooster, null, DialogButtonConfig.SHOW_BOTH, prefab, dialog2Text);
	}
	
	public virtual void RequestIapAndRepair(int purchaseCost)
	{
		GameObject prefab;
		prefab = GetBuyGoldFortressRepair();
		
// the gold count details
		Profile.GoldData[] goldPack = ConstData.instance.GetGold();
		if (goldPack != null) {
			// use the second gold pack
			int gcIndex = 1;
// the warning text
			string text = string.Format(LocMgr.GetText("#REPAIR_CONFIRMATION"), purchaseCost);
	
// the buy text
			IAP.ProductData iapData = IAP.GetProductData(IAP.purchaseSku[gcIndex]);
			// When no store data is found, the price is shown as "0".
			string dialog2Text = string.Format(LocMgr.GetText("#REPAIR_IAP"), goldPack[gcIndex].goldAmount, iapData == null ? "0" : iapData.price);
			if (iapData != null)
				Debug.Log("Price: " + iapData.price + " Price value: " + iapData.priceValue);

	// show dialog	
			ShowDialog(text, DoIapBooster, IAP.purchaseSku[gcIndex], DialogButtonConfig.SHOW_BOTH, prefab, dialog2Text);
		}
	}

	public virtual void OnFortressRepairWarningHit() {
		if(!repairEnabled){
			return;
		}
		// Stops a second dialog from opening while one is already up, until OnFortressRepairEnd
		// resets state.
		if(state != FortressRepairAlertState.PRESSED) {
			state = FortressRepairAlertState.PRESSED;
			
			OnFortressRepairStart();
			
			int purchasePrice = ConstData.instance.booster[8].price.GetValue();
			Profile profile = SaveData.instance.CurrentProfile();

			// Free repair comes first when Revive returns true; otherwise having at least the
			// price in coins picks the coin dialog, and anything less leads to the in-app gold
			// offer.
			if (UnityAdsMgr.instance.Revive()) {
				RequestConfirmationAndRepair();
			}
			else if (profile.GetCoins() >= purchasePrice) {
				RequestPayAndRepair(purchasePrice);
			}
			else {
				RequestIapAndRepair(purchasePrice);
			}
		}
	}

	public virtual void OnFortressRepairStart()
	{
		GlobalObj.instance.PauseTime(PauseReason.FORTRESS_REPAIR_POPUP);
	}
	
	/// <summary>
	/// Until this runs, state stays PRESSED and further hits on the warning are ignored.
	/// </summary>
	public virtual void OnFortressRepairEnd()
	{
		GlobalObj.instance.UnPauseTime();
		state = FortressRepairAlertState.READY;
	}
	public virtual bool IsWarning()
	{
		return warningState == WarningState.WARNING_IN;
	}
	/// <summary>
	/// Plays "start", applies its first frame at once with Sample, then queues "loop"; repeated
	/// calls while already shown do nothing.
	/// </summary>
	public virtual void ShowWarning()
	{
		if(warningState != WarningState.WARNING_IN){
			SetWarningState(WarningState.WARNING_IN);
			if(warningRender){
				warningRender.enabled = true;
			}
			if (anim) {
				anim.CrossFade("start", 0.1f);
				anim.Sample();
				anim.CrossFadeQueued("loop", 0.1f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
			}
		}
	}
	/// <summary>
	/// Acts only on a shown warning: it plays "end" and leaves the renderer on until
	/// DelayedDisableWarning turns it off.
	/// </summary>
	public virtual void HideWarning(){
		if(warningState == WarningState.WARNING_IN){
			SetWarningState(WarningState.WARNING_OUT);
			if(gameObject){
				if (anim) {
					anim.CrossFade("end", 0.1f);
				}
				StartCoroutine( DelayedDisableWarning());
			}
		}
	}
	public virtual void SetWarningState(WarningState newState)
	{
		if(warningState != newState){
			warningState = newState;
			warningSequenceNumber++;
		}
	}
	/// <summary>
	/// Waits the "end" clip length (no wait without an Animation) and disables only if no state
	/// change happened meanwhile; a ShowWarning during the wait bumps the counter and keeps the
	/// warning visible.
	/// </summary>
	public virtual IEnumerator DelayedDisableWarning()
	{
		int initSequenceNumber = warningSequenceNumber;
		if (anim) {
			yield return new WaitForSeconds(anim["end"].clip.length);
		}
		if (warningSequenceNumber == initSequenceNumber) {
			DisableWarning();
		}
	}
	public virtual void DisableWarning(){
		if(warningState != WarningState.WARNING_OFF){
			SetWarningState(WarningState.WARNING_OFF);
			if(warningRender){
				warningRender.enabled = false;
			}
		}
	}
	/// <summary>
	/// Sets only the state; the renderer's visibility is left as it is.
	/// </summary>
	public virtual void InitWarning(){
		SetWarningState(WarningState.WARNING_OFF);
	}

	/// <summary>
	/// A currentGold below zero leaves the gold text unchanged.
	/// </summary>
	public virtual void InitDialog(string dialogText, int currentGold, string dialog2Text)
	{
		if(GlobalObj.instance.dialog != null)
		{
			Transform dialogTrans =  GlobalObj.instance.dialog.transform;
			
			for(int i = 0; i < (int)DialogTextType.COUNT ; i++)
			{
				Transform trans = dialogTrans.Find(textTypeElement[i]);		// main text of the dialog
				if(trans != null) textData[i] = new ShopTextData(trans , textTypeSize[i], textFontSize[i], multiLineCount[i]);
			}
			
			// reset the scale before doing text changed,
			Vector3 dialogScale = GlobalObj.instance.dialog.transform.localScale;
			GlobalObj.instance.dialog.transform.localScale = Vector3.one;
			// change text
			if(textData[(int)DialogTextType.DIALOG].main != null) textData[(int)DialogTextType.DIALOG].SetText(dialogText);
			if(currentGold >= 0 && textData[(int)DialogTextType.CURRENT_GOLD] != null && textData[(int)DialogTextType.CURRENT_GOLD].main != null) textData[(int)DialogTextType.CURRENT_GOLD].SetText(currentGold.ToString());

			if (textData[(int)DialogTextType.DIALOG_02] != null && textData[(int)DialogTextType.DIALOG_02].main != null)
				textData[(int)DialogTextType.DIALOG_02].SetText(dialog2Text);
			
			
			// HighLight current text
			Transform acceptTrans = dialogTrans.Find("Accept");
			// ShowHighlight keeps the first highlight it creates, so later calls here do nothing
			// while one exists.
			if(acceptTrans) ShowHighlight(acceptTrans.gameObject, true);
			
			// all done, reset back to the saved scale
			GlobalObj.instance.dialog.transform.localScale = dialogScale;
		}
	}
	
	/// <summary>
	/// Creates a highlight only when none is held, and destroys the held one only when b is false.
	/// </summary>
	public virtual void ShowHighlight(GameObject go, bool b)
	{
		if(b && !highlight){
			highlight = GlobalObj.instance.HighlightGO(go);
		}else{
			if(!b && highlight){
				Destroy(highlight.gameObject);
				highlight = null;
			}
		}
	}
	public virtual void ForceHighlight(){
		if(highlight != null)
			GlobalObj.instance.ForceHighlight(highlight);
	}
}
