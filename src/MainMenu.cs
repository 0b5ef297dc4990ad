using UnityEngine;

// The menu scene's screen: its Settings button opens the settings planks; the credits, the
// disclaimer and the profile's stats show here while the planks are up.
[System.Serializable]
public class MainMenu : MonoBehaviour
{
	[System.NonSerialized]
	public static MainMenu instance;

	public string[] buttonNames = { "Settings" };
	public GlobalButtonData buttonData = new GlobalButtonData();
	public GameObject credits;
	public GameObject disclaimer;
	public GameObject stats;

	// No HUD layer shows on the menu screen, but the HUD camera draws it.
	public virtual void Awake()
	{
		instance = this;
		GlobalObj.instance.SetHudMode(HudMode.HUD_DISABLED);
		GlobalObj.instance.SetHudRootActive(true);
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void Start()
	{
		buttonData.buttonData = new DropDownButtonData[buttonNames.Length];
		GlobalObj.instance.RecursiveInitializeCustomMenu(transform, buttonData.buttonData, buttonNames);
	}

	// The screen's buttons take the pointer only while no planks and no page of its own show.
	public virtual void Update()
	{
		GlobalObj g = GlobalObj.instance;
		bool covered = g.menuPlanksRoot.gameObject.activeInHierarchy || credits.activeSelf || disclaimer.activeSelf || stats.activeSelf;
		// The plank menus pick from every button on the menu layer, these included.
		for (int i = 0; i < buttonData.buttonData.Length; i++)
			buttonData.buttonData[i].obj.collider.enabled = !covered;
		if (covered)
			return;
		if (g.UpdateButtons(Time.deltaTime, buttonData, 1 << (g.menuButtonLayer & 31)) == 0)
			g.StartDropDownShow(MenuPlankData.MenuPlankMode.PLANK_SETTINGS);
	}

	public virtual void OnCredits()
	{
		credits.SetActive(true);
	}

	public virtual void OnDisclaimer()
	{
		disclaimer.SetActive(true);
	}

	// Credits and disclaimer both end here, as both show in credits mode.
	public virtual void OnCreditsEnd()
	{
		credits.SetActive(false);
		disclaimer.SetActive(false);
	}

	public virtual void OnProfileStats()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		TextMesh text = stats.GetComponent(typeof(TextMesh)) as TextMesh;
		if (text)
			ShopTextData.OverrideFont(text).text = string.Format(LocMgr.GetText("#PROFILE_STATS"), profile.GetStat((int)Profile.Stat.ASSAULT_COUNT),
				profile.GetStat((int)Profile.Stat.ASSAULT_VICTORY_COUNT), profile.GetStat((int)Profile.Stat.KILLED_TOTAL));
		stats.SetActive(true);
	}

	public virtual void OnProfileStatsEnd()
	{
		stats.SetActive(false);
	}
}
