using UnityEngine;
using System.Collections;

[System.Serializable]
public class Fortress : MonoBehaviour
{
	[System.NonSerialized]
	public static Fortress instance;

	public Collider fortressWall;
	public float fortressWallMinX;
	public float fortressWallMaxX;
	public bool canBeInvaded = true;
	public float doorHP;
	public bool invaded;
	bool reloading;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void Start()
	{
		doorHP = Profile.GetFortressHP();
	}

	// Auto-repair, and the invasion once the door is down.
	public virtual void Update()
	{
		if (invaded)
			return;
		float maxHP = Profile.GetFortressHP();
		if (doorHP > 0f && doorHP < maxHP && Profile.AutorepairEnabled())
			doorHP = Mathf.Min(maxHP, doorHP + Profile.RepairRate() * Time.deltaTime);
		if (doorHP <= 0f && canBeInvaded)
		{
			invaded = true;
			SaveData.instance.CurrentProfile().AddStat((int)Profile.Stat.INVASION_COUNT, 1);
			Debug.Log("Fortress invaded");
			GlobalObj.instance.StartCoroutine("DoInvade");
		}
	}

	public virtual void OnDoorHit(float value)
	{
		if (invaded)
			return;
		doorHP = Mathf.Max(0f, doorHP - value);
		SaveData.instance.CurrentProfile().AddStat((int)Profile.Stat.FORTRESS_DAMAGE, (int)value);
	}

	public virtual Vector3 GetPos()
	{
		return transform.position;
	}

	public virtual int GetDoorHP()
	{
		return (int)doorHP;
	}

	public virtual bool IsInvaded()
	{
		return invaded;
	}

	public virtual void OnFortressRepair()
	{
		doorHP = Profile.GetFortressHP();
		Debug.Log("Fortress door repaired: " + doorHP + " HP");
	}

	// The slingshot may take a new rock: once its swing is over, its rock has left and its loading
	// time has passed, it loads the rock it was set to, and the level's list sets the one after
	// (one reload at a time).
	public virtual void OnSlingshotReadyToReload()
	{
		if (!reloading && !invaded && SlingShot.instance)
			StartCoroutine(DoReload(SlingShot.instance));
	}

	public virtual IEnumerator DoReload(SlingShot sling)
	{
		reloading = true;
		while (sling && (sling.slingshotState == SlingshotState.RELEASED || sling.pNewRockBody))
			yield return null;
		if (sling)
			yield return new WaitForSeconds(sling.fLoadingTime);
		reloading = false;
		if (sling && sling.CanBeReloaded())
		{
			sling.SpawnRock();
			SceneDefs.instance.NextRockType();
		}
	}
}
