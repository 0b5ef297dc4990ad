using UnityEngine;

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
	}

	public virtual void OnSlingshotReadyToReload()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}
}
