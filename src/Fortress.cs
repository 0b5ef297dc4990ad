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
