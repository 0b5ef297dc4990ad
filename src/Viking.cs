using UnityEngine;

// An attacker: walks right to the fortress wall and hits the door until a rock kills it. A box
// carrier (boxRewards set) does not attack: it crosses the field and leaves with its box.
[System.Serializable]
public class Viking : MonoBehaviour
{
	public VikingSpawnPoint.VikingType type = VikingSpawnPoint.VikingType.REGULAR_WARRIOR;
	public bool vehicle;
	public float speed = 3f;
	public float hitValue = 1f;
	public float hitInterval = 1f;
	public int points = 10;
	public PickObjMgr.PickObjectPropType reward = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
	public Box.Reward[] boxRewards;
	// Hits taken before the next one kills.
	public int shield;
	public GameObject camouflage;
	public bool retreating;
	public bool dead;
	float hitTime;

	public virtual void Update()
	{
		if (dead || !GlobalObj.instance.mgrUpdate || !Fortress.instance)
			return;
		Vector3 pos = transform.position;
		if (retreating)
		{
			pos.x -= speed * Time.deltaTime;
			transform.position = pos;
			if (pos.x <= VikingSpawnPoint.instance.transform.position.x)
				Destroy(gameObject);
			return;
		}
		float wallX = Fortress.instance.fortressWallMinX;
		if (pos.x < wallX)
		{
			pos.x = Mathf.Min(wallX, pos.x + speed * Time.deltaTime);
			transform.position = pos;
			if (pos.x < wallX)
				return;
			if (boxRewards != null)
			{
				SceneDefs.instance.transientStat[(int)Profile.TransientStat.WASTED_BOX]++;
				Destroy(gameObject);
				return;
			}
			if (GoalObstacle.instance)
				GoalObstacle.instance.OnGoal();
			hitTime = hitInterval;
		}
		hitTime -= Time.deltaTime;
		if (hitTime <= 0f)
		{
			hitTime += hitInterval;
			Fortress.instance.OnDoorHit(hitValue);
		}
	}

	public virtual bool IsThreat()
	{
		return !dead && !retreating && boxRewards == null;
	}

	public virtual void Retreat()
	{
		retreating = true;
	}

	// A rock reached it: camouflage and shield take a hit each, then it dies with its points,
	// kill stats and reward.
	public virtual void Kill()
	{
		if (dead)
			return;
		if (camouflage)
		{
			Destroy(camouflage);
			camouflage = null;
			return;
		}
		if (shield > 0)
		{
			shield--;
			return;
		}
		dead = true;
		Profile profile = SaveData.instance.CurrentProfile();
		profile.AddStat((int)Profile.Stat.KILLED_TOTAL, 1);
		profile.AddPoints(points);
		profile.AddStat((int)(vehicle ? Profile.Stat.KILLED_VEHICLE : type == VikingSpawnPoint.VikingType.LARGE_VIKING ? Profile.Stat.KILLED_LARGE_VIKINGS : Profile.Stat.KILLED_VIKINGS), 1);
		int coins = PickObjMgr.coinValue[(int)reward];
		if (boxRewards != null)
			for (int i = 0; i < boxRewards.Length; i++)
			{
				Box.Reward r = boxRewards[i];
				if (r == Box.Reward.SILVER_COIN || r == Box.Reward.GOLD_COIN)
					coins += PickObjMgr.coinValue[(int)(r == Box.Reward.SILVER_COIN ? PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD)];
				else if (r == Box.Reward.REGULAR_WARRIOR || r == Box.Reward.FAST_WARRIOR)
					VikingSpawnPoint.instance.SpawnType(r == Box.Reward.REGULAR_WARRIOR ? VikingSpawnPoint.VikingType.REGULAR_WARRIOR : VikingSpawnPoint.VikingType.FAST_WARRIOR, transform.position);
				else
					SceneDefs.instance.boxRewardCount[(int)r]++;
			}
		GlobalObj.instance.levelPoints += points;
		GlobalObj.instance.levelCoins += coins * GlobalObj.instance.GetCoinMultiplier();
		SceneDefs.instance.OnVikingKilled(type);
		Destroy(gameObject);
	}
}
