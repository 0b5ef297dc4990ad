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

	public bool launched;
	// The slingshot's pull factor at launch (0 to 1).
	public float pullFactor;
	Vector3 lastPos;

	// Heavy rocks leave the slingshot slower, light ones faster.
	public static float ProcessLaunchSpeed(float speed, RockType type)
	{
		switch (type)
		{
			case RockType.CRUSHER:
			case RockType.ANVIL:
			case RockType.STATUE:
			case RockType.BELL:
			case RockType.BOULDER:
				return speed * 0.85f;
			case RockType.EGG:
			case RockType.BALL:
			case RockType.TOMATOE:
				return speed * 1.1f;
		}
		return speed;
	}

	public virtual void Launch(Vector3 velocity)
	{
		rigidbody.isKinematic = false;
		rigidbody.velocity = velocity;
		launched = true;
		lastPos = transform.position;
		SlingShot sling = SlingShot.instance;
		if (sling)
			pullFactor = sling.ComputeLaunchFactor(new Vector2(sling.vSwingAxis.x, sling.vSwingAxis.y).magnitude);
		Debug.Log(name + " (" + rockType + ") launched at " + velocity + ", speed " + velocity.magnitude.ToString("0.##") + ", pull factor " + pullFactor.ToString("0.##"));
	}

	// The fake rocks an overheated slingshot hands out hurt no one.
	public virtual bool Harmless()
	{
		return System.Array.IndexOf(SlingShot.fakeRocks, rockType) >= 0;
	}

	public virtual void StartReleased()
	{
		ShowHud(false);
	}

	// A rock activated outside the slingshot's own reload goes to its basket.
	public virtual void StartLoaded()
	{
		if (SlingShot.instance)
			SlingShot.instance.OnNewRock(this);
	}

	public virtual void RequestKill()
	{
		launched = false;
		Destroy(gameObject);
	}

	public virtual void PlayRockReloadSound()
	{
		if (audio && audio.clip)
			audio.Play();
	}

	// The HUD's current-rock root holds one icon per rock type, named after it.
	public virtual void ShowHud(bool b)
	{
		Transform root = GlobalObj.instance ? GlobalObj.instance.inGameCurrentRockRoot : null;
		if (!root)
			return;
		for (int i = 0; i < root.childCount; i++)
		{
			GameObject icon = root.GetChild(i).gameObject;
			if (icon.name == rockType.ToString())
				icon.SetActive(b);
			else if (b)
				icon.SetActive(false);
		}
	}

	// In flight the wind pushes the rock. It dies where it first meets something on its way
	// (the ground, the wall, an enemy, which it kills unless harmless) or below the scene.
	public virtual void Update()
	{
		if (!launched || Time.deltaTime == 0)
			return;
		SceneDefs scene = SceneDefs.instance;
		if (scene && scene.windForce != 0)
			rigidbody.velocity += new Vector3(scene.windForce * Time.deltaTime, 0, 0);
		Vector3 pos = transform.position;
		Vector3 move = pos - lastPos;
		lastPos = pos;
		RaycastHit hit;
		if (move.sqrMagnitude > 0 && HitOnTheWay(pos - move, move, out hit))
		{
			Viking viking = hit.collider.GetComponent(typeof(Viking)) as Viking;
			if (viking && !Harmless())
				viking.Kill();
			Debug.Log(name + (viking ? " hit " + viking.name : " landed") + " at " + hit.point);
			RequestKill();
		}
		else if (scene && pos.y < scene.vMinScene.y)
			RequestKill();
	}

	// The nearest hit of the rock's sphere moving from 'from' by 'move': its centre and both
	// sides; rocks do not meet each other.
	public virtual bool HitOnTheWay(Vector3 from, Vector3 move, out RaycastHit nearest)
	{
		nearest = default(RaycastHit);
		SphereCollider sphere = collider as SphereCollider;
		float radius = sphere ? sphere.radius : 0f;
		Vector3 dir = move.normalized;
		Vector3 side = Vector3.Cross(dir, Vector3.forward) * radius;
		int mask = 1 | 1 << GlobalObj.instance.groundLayer;
		bool found = false;
		for (int i = -1; i <= 1; i++)
			foreach (RaycastHit hit in Physics.RaycastAll(from + side * i, dir, move.magnitude + radius, mask))
				if (!hit.collider.GetComponent(typeof(Rock)))
				{
					if (!found || hit.distance < nearest.distance)
						nearest = hit;
					found = true;
					break;
				}
		return found;
	}
}
