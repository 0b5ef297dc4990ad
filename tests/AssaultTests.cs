/*
 * Drives whole levels through the Host command layer and the Engine frame loop, then checks the
 * saved profile, the scene singletons and the lines that Engine.onLog delivers. Open boots the
 * host, starts a level and runs one second. Begin then waits, taps Start and waits again, so the
 * assault is already running when a test resumes. KillAll, called between frames, kills every
 * viking in the viking manager and every spawn point vehicle. Waited runs a wait coroutine on the
 * scene through Flag and steps frames until it ends, optionally killing everyone at a set time,
 * and returns the game time that passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests of one collection one after another, which these tests need because they all
/// drive the same static Engine, Host and scene singletons.
/// </summary>
[Collection("engine")]
public class AssaultTests
{
	[Fact]
	public void LevelScriptRunsToFinalWaveThenIsWonWhenItsEnemiesDieAndLostWhenTheDoorFalls()
	{
		List<string> log = new List<string>();
		// Unsubscribed in the finally block, so later tests never append to this list even when an
		// assertion fails.
		Engine.onLog += log.Add;
		try
		{
			Begin(0);
			Profile profile = SaveData.instance.CurrentProfile();
			// Kills everything before each frame, so the waves end quickly; the 3600-frame cap
			// stops the loop if the end screen never shows.
			for (int i = 0; i < 3600 && !GlobalObj.instance.onLevelEndScreen; i++)
			{
				KillAll();
				Engine.Frame();
			}
			Assert.Contains("Level 1: SpawnWaves1", log);
			Assert.True(log.IndexOf("Assault state: FINAL_WAVE") < log.IndexOf("Assault won"));
			Assert.Equal(1, profile.GetStat((int)Profile.Stat.ASSAULT_VICTORY_COUNT));
			// 36 warriors in seven waves and the gunner carrier; the sixth wave's coin
			Assert.Equal(37, profile.GetStat((int)Profile.Stat.KILLED_TOTAL));
			Assert.Equal(370, GlobalObj.instance.levelPoints.Get());
			Assert.Equal(370, profile.GetPoints());
			Assert.Equal(PickObjMgr.coinValue[(int)PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER], GlobalObj.instance.levelCoins.Get());
			Assert.Equal(4, SceneDefs.instance.boxRewardCount[(int)Box.Reward.REINFORCEMENT_GUNNER]);

			// The second run kills nothing, so after 60 seconds the attackers have broken the door
			// and the level is lost.
			Begin(0);
			profile = SaveData.instance.CurrentProfile();
			Engine.Run(60f);
			Assert.True(Fortress.instance.IsInvaded());
			Assert.Equal(0, Fortress.instance.GetDoorHP());
			Assert.True(GlobalObj.instance.onLevelEndScreen);
			Assert.Equal(1, profile.GetStat((int)Profile.Stat.ASSAULT_COUNT));
			Assert.Equal(0, profile.GetStat((int)Profile.Stat.ASSAULT_VICTORY_COUNT));

			// the last level's final wave spawns over the rest of the wave before it
			Host.Boot(null);
			Host.Run("menu Unlock All");
			Host.Start("level", "32");
			Begin();
			// Same kill loop as above, but it stops as soon as the assault reaches its final wave.
			for (int i = 0; i < 3600 && SceneDefs.instance.assaultState != AssaultState.FINAL_WAVE; i++)
			{
				KillAll();
				Engine.Frame();
			}
			// FindLast picks the latest schedule line logged, which is the one written as the
			// final wave starts.
			Assert.EndsWith("3 STEALTH_SPEAR in 10 s +1.5;", log.FindLast(l => l.StartsWith("Spawn schedule:")));
		}
		finally
		{
			Engine.onLog -= log.Add;
		}
	}

	[Fact]
	public void ThreatWaitEndsAtTheThreatOrAtAPositiveLimit()
	{
		Open(0);
		SceneDefs scene = SceneDefs.instance;
		VikingSpawnPoint.instance.SpawnPrefab(0);
		// As these timings expect, the first argument is a time limit in seconds and the second
		// the threat to wait for: the one live viking keeps the threat above 0, so only the
		// 2-second limit ends the wait, while a threat of 1 is met at once.
		Assert.Equal(2.0, Waited(scene.WaitForThreatLEqual(2f, 0f), -1f), 0.1);
		Assert.Equal(2.0, Waited(scene.WaitForThreatLEqual(2f), -1f), 0.1);
		Assert.Equal(0.0, Waited(scene.WaitForThreatLEqual(10f, 1f), -1f), 0.1);
		// no limit: only the death ends it
		Assert.Equal(3.0, Waited(scene.WaitForThreatLEqual(0f, 0f), 3f), 0.1);
		// The viking killed at 3 seconds is gone, so a new one is spawned; a negative limit, like
		// 0, sets no limit, and only the kill at 4 seconds ends the wait.
		VikingSpawnPoint.instance.SpawnPrefab(0);
		Assert.Equal(4.0, Waited(scene.WaitForThreatLEqual(-1f, 0f), 4f), 0.1);
		// an enemy the schedule has still to spawn is a threat too
		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 1, 0f, 2f, false) });
		Assert.Equal(3.0, Waited(scene.WaitForThreatLEqual(0f, 0f), 3f), 0.1);
	}

	[Fact]
	public void FinalWaveEndsTheLevelOnceWhenTheSpawnsAreDoneAndNoAttackerLives()
	{
		Open(0);
		SceneDefs scene = SceneDefs.instance;
		VikingSpawnPoint spawn = VikingSpawnPoint.instance;
		spawn.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 1, 0f, 2f, false) });
		// Setting the state directly skips the level script and tests the final-wave check alone.
		scene.assaultState = AssaultState.FINAL_WAVE;
		Engine.Run(1f);
		Assert.False(GlobalObj.instance.onLevelEndScreen);
		// By 3 seconds the scheduled viking has spawned and is still alive, so the level must not
		// end yet.
		Engine.Run(2f);
		Assert.Equal(1, scene.threat);
		Assert.False(GlobalObj.instance.onLevelEndScreen);
		// a box carrier is no attacker
		scene.StartCoroutine(spawn.WaitAndSpawnBoxCarrier(0f, new Box.Reward[] { Box.Reward.GOLD_COIN }, 1f));
		// Only vikings for which IsThreat is true are killed, so the carrier survives; the level
		// still ends, and the kill count stays at 1.
		foreach (GameObject item in scene.GetMgr(MgrType.VIKING).items)
			if (item && ((Viking)item.GetComponent(typeof(Viking))).IsThreat())
				((Viking)item.GetComponent(typeof(Viking))).Kill();
		Engine.Run(2f);
		Profile profile = SaveData.instance.CurrentProfile();
		Assert.True(GlobalObj.instance.onLevelEndScreen);
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.ASSAULT_COUNT));
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.ASSAULT_VICTORY_COUNT));
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.KILLED_TOTAL));
		Assert.Equal(1, spawn.carrierSpawnCount);
	}

	[Fact]
	public void EachSpringLevelStartsItsOwnScript()
	{
		Open(0);
		SpringScene scene = (SpringScene)SceneDefs.instance;
		// Each of the 33 names must resolve to its own script class; the set of types proves that
		// no two names share one.
		Assert.Equal(33, SpringScene.levelScript.Length);
		Assert.Equal(ConstData.instance.stageData[0].levelData.Length, SpringScene.levelScript.Length);
		HashSet<System.Type> scripts = new HashSet<System.Type>();
		foreach (string name in SpringScene.levelScript)
			scripts.Add(scene.LevelScript(name).GetType());
		Assert.Equal(33, scripts.Count);

		// a challenge plays the script of the level its data names
		List<string> log = new List<string>();
		Engine.onLog += log.Add;
		Host.Boot(null);
		// Challenge 0 must log level 11's script, not a script chosen by its own index.
		Host.Start("challenge", "0");
		Begin();
		Engine.onLog -= log.Add;
		Assert.Contains("Level 11: SpawnWaves7", log);
	}

	/// <summary>
	/// The one second of frames lets the level's start-up finish before the test looks at it.
	/// </summary>
	static void Open(int level)
	{
		Host.Boot(null);
		Assert.True(Host.Start("level", level.ToString()));
		Engine.Run(1f);
	}

	// The lobby's Start begins the assault once the lobby has faded out.
	static void Begin(int level)
	{
		Open(level);
		Begin();
	}

	static void Begin()
	{
		Host.Run("wait 2");
		Host.Run("tap Start");
		Host.Run("wait 2");
	}

	// Every attacker and carrier on the field takes a rock.
	static void KillAll()
	{
		List<GameObject> items = SceneDefs.instance.GetMgr(MgrType.VIKING).items;
		for (int i = 0; i < items.Count; i++)
			if (items[i])
				((Viking)items[i].GetComponent(typeof(Viking))).Kill();
		foreach (Viking vehicle in VikingSpawnPoint.instance.vehicles)
			if (vehicle)
				vehicle.Kill();
	}

	// The seconds the wait takes; at killAt (when not negative) every attacker dies.
	static float Waited(IEnumerator wait, float killAt)
	{
		// A one-element array carries the flag out of Flag, since an iterator method cannot take
		// ref or out parameters.
		bool[] done = { false };
		float start = Time.time;
		SceneDefs.instance.StartCoroutine(Flag(wait, done));
		// Caps the wait near 10 seconds, so a wait that never ends still returns.
		while (!done[0] && Time.time - start < 10f)
		{
			// The 0.01 slack lets the kill fire on the frame that reaches killAt despite uneven
			// frame steps; with killAt 3 everyone is killed from time 2.99 on.
			if (killAt >= 0f && Time.time - start >= killAt - 0.01f)
				KillAll();
			Engine.Frame();
		}
		return Time.time - start;
	}

	static IEnumerator Flag(IEnumerator wait, bool[] done)
	{
		// Yielding the started coroutine holds Flag until the wait has finished, and only then
		// sets the flag.
		yield return SceneDefs.instance.StartCoroutine(wait);
		done[0] = true;
	}
}
