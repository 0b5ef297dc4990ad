using UnityEngine;

[System.Serializable]
public class Rock : MonoBehaviour
{
	// Values index the rock manager's prefabs and rockTypeStat; SlingShot picks random rocks from
	// 0 to 24.
	[System.Serializable]
	public enum RockType
	{
		STANDARD_ROCK,
		CRUSHER,
		EXPLOSIVE,
		ROLLING_ROCK,
		MULTI,
		HIVE,
		PIG_ROCK,
		BURNING,
		ANVIL,
		BALL,
		BELL,
		CACTUS,
		CAKE,
		EGG,
		STATUE,
		TOMATOE,
		RUBBLE,
		FRAGMENT,
		METEORITE,
		BOULDER,
		BARREL,
		PUMPKIN,
		MELON,
		SNOWBALL,
		SKULL,
		ROCK_TYPE_COUNT
	}

	// The stat each rock type counts when launched; Profile.Stat.COUNT counts none.
	[System.NonSerialized]
	public static Profile.Stat[] rockTypeStat =
	{
		Profile.Stat.ROCK_STANDARD,
		Profile.Stat.ROCK_CRUSHER,
		Profile.Stat.ROCK_EXPLOSIVE,
		Profile.Stat.ROCK_ROLLING,
		Profile.Stat.ROCK_MULTI,
		Profile.Stat.ROCK_HIVE,
		Profile.Stat.ROCK_PIG,
		Profile.Stat.ROCK_BURNING,
		Profile.Stat.ROCK_ANVIL,
		Profile.Stat.ROCK_BALL,
		Profile.Stat.ROCK_BELL,
		Profile.Stat.ROCK_CACTUS,
		Profile.Stat.ROCK_CAKE,
		Profile.Stat.ROCK_EGG,
		Profile.Stat.ROCK_STATUE,
		Profile.Stat.ROCK_TOMATOE,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT,
		Profile.Stat.COUNT
	};

	public RockType rockType = RockType.STANDARD_ROCK;

	public static float ProcessLaunchSpeed(float speed, RockType type)
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void Launch(Vector3 velocity)
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual bool Harmless()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void StartReleased()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void StartLoaded()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void RequestKill()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void PlayRockReloadSound()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void ShowHud(bool b)
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}
}
