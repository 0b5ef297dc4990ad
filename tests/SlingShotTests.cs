/*
 * Exercises the slingshot during a live assault with press, drag and release commands at the
 * screen points of world positions. The tests cover the aim line, launch speed and direction, pull
 * clamping, overheating into fake rocks, the locked reload, rock hits, and the states that block
 * any launch. Open starts the assault through HudTests.Assault. Shoot pulls the loaded rock,
 * releases it and steps frames until a rock is loaded again, returning the rock that was fired.
 * Screen converts through Camera.main and writes numbers with invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SlingShotTests
{
	[Fact]
	public void PullAndReleaseLaunchesTheLoadedRockAtTheSpeedOfThePullAndTheRangeUpgradeThenReloads()
	{
		Open();
		Profile profile = SaveData.instance.CurrentProfile();
		// The 1.2 in the expected speed is the factor the test expects at range upgrade level 2.
		profile.improvement[(int)Profile.Improvement.SLINGSHOT_RANGE_MULT] = 2;
		SlingShot sling = SlingShot.instance;
		Rock rock = sling.GetRock().GetComponent<Rock>();
		Assert.Equal(SlingshotState.LOADED, sling.slingshotState);

		// Pressing on the basket then dragging twice leaves the slingshot aiming with the basket
		// pulled off centre.
		Press(sling.trans.position);
		Drag(sling.trans.position + new Vector3(1f, 0f, 0f));
		Drag(sling.trans.position + new Vector3(2f, -1f, 0f));
		Assert.Equal(SlingshotState.AIMING, sling.slingshotState);
		LineRenderer line = sling.GetComponent<LineRenderer>();
		// The aim line holds drawSampleCount points, and its second point sits at the centre plus
		// drawOffset.
		Assert.Equal(sling.drawSampleCount, line.vertexCount);
		Assert.Equal(sling.GetSlingshotCenter() + sling.drawOffset, line.GetPosition(1));
		// The launch axis runs from the pulled basket back to the centre.
		Vector3 axis = sling.GetSlingshotCenter() - sling.trans.position;
		Assert.Equal(Vector3.zero, rock.rigidbody.velocity);

		Host.Run("release");
		while (!rock.launched)
			Engine.Frame();
		// The first physics frame after launch adds one step of gravity, so it is removed to
		// recover the launch velocity.
		Vector3 v = rock.rigidbody.velocity - Physics.gravity * Time.deltaTime;
		// Expected speed is 6 * (pull / 10)^0.8 * 6 * 1.2; a pull of 10 gives 6 * 1 * 6 * 1.2 =
		// 43.2.
		float speed = 6f * Mathf.Pow(axis.magnitude / 10f, 0.8f) * 6f * 1.2f;
		Assert.Equal(speed, v.magnitude, 3);
		// Direction must match the axis to one decimal place of degrees.
		Assert.Equal(0f, Vector3.Angle(axis, v), 1);
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.ROCK_STANDARD));
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.ROCK_TOTAL));

		// the basket swings back to the centre and a new rock loads; the line fades away
		Engine.Run(0.5f);
		Assert.Equal(SlingshotState.LOADED, sling.slingshotState);
		Assert.NotSame(rock.gameObject, sling.GetRock());
		// At rest the basket hangs 0.5 below the centre along its own up axis.
		Assert.Equal(sling.GetSlingshotCenter() - sling.trans.up * 0.5f, sling.trans.position);
		Engine.Run(4f);
		// After four more seconds the aim line is empty and the fired rock destroyed.
		Assert.Equal(0, line.vertexCount);
		Assert.False(rock);
	}

	[Fact]
	public void ThePullIsClampedToTheSlingshotLength()
	{
		Open();
		SlingShot sling = SlingShot.instance;
		Press(sling.trans.position);
		// A drag far beyond reach leaves the basket exactly fMaxSlingshotLength from the centre,
		// which counts as a full pull of 1.
		Drag(sling.trans.position + new Vector3(30f, -20f, 0f));
		Assert.Equal(sling.fMaxSlingshotLength, (sling.GetSlingshotCenter() - sling.trans.position).magnitude, 3);
		Rock rock = sling.GetRock().GetComponent<Rock>();
		Host.Run("release");
		Engine.Run(0.1f);
		Assert.Equal(1f, rock.pullFactor, 3);
	}

	[Fact]
	public void QuickShotsHeatTheSlingshotUntilItOverheatsAndHandsOutHarmlessFakeRocks()
	{
		List<string> log = new List<string>();
		Open();
		Engine.onLog += log.Add;
		try
		{
			SlingShot sling = SlingShot.instance;
			// The level's rock list becomes cactus then statue, looping, for every reload from
			// here on.
			SceneDefs.instance.SetRockDataList(new RockData[] { new RockData(Rock.RockType.CACTUS, 0f), new RockData(Rock.RockType.STATUE, 0f) }, ListChangeMode.SEQUENCE_LOOP);
			List<Rock.RockType> types = new List<Rock.RockType>();
			// Thirteen quick shots; after nine the overheat message must not have appeared yet.
			for (int i = 0; i < 13; i++)
			{
				Rock rock = Shoot(sling);
				types.Add(rock.rockType);
				// A rock counts as harmless exactly when its type is in the fake rock list.
				Assert.Equal(Fake(rock.rockType), rock.Harmless());
				if (i == 8)
					Assert.DoesNotContain("In-game message: Overheat!", log);
			}
			// the first rock came with the scene, the reloads follow the level's list
			Assert.Equal(new[] { Rock.RockType.CACTUS, Rock.RockType.STATUE, Rock.RockType.CACTUS, Rock.RockType.STATUE }, types.GetRange(1, 4));
			Assert.Contains("In-game message: Overheat!", log);
			Assert.Contains(types, Fake);
			// Heat above the limit keeps the overheat message showing.
			Assert.True(sling.currentHeat > sling.overHeat);
			Renderer msg = GlobalObj.instance.GetHudMsgRenderer(HUD_Message.INGAME_MSG);
			Assert.True(msg.enabled);

			// cooled down: the message has faded and gone, the rocks are real again
			Engine.Run(6f);
			// Six seconds of cooling hide the message, and the rock loaded after the next shot is
			// real.
			Assert.False(msg.enabled);
			Shoot(sling);
			Assert.False(Fake(sling.GetRock().GetComponent<Rock>().rockType));
		}
		finally
		{
			Engine.onLog -= log.Add;
		}
	}

	[Fact]
	public void ALockedSlingshotGetsTheSafetyRockAfterASecond()
	{
		Host.Boot(null);
		Assert.True(Host.Start("level", "0"));
		SlingShot sling = SlingShot.instance;
		// The locked slingshot stays empty for 0.9 seconds and holds the pig rock by 1.4.
		sling.Lock(Rock.RockType.PIG_ROCK);
		Engine.Run(0.9f);
		Assert.Equal(SlingshotState.UNLOADED, sling.slingshotState);
		Engine.Run(0.5f);
		Assert.Equal(SlingshotState.LOADED, sling.slingshotState);
		Assert.Equal(Rock.RockType.PIG_ROCK, sling.GetRock().GetComponent<Rock>().rockType);
	}

	[Fact]
	public void ARockKillsTheEnemyItReachesUnlessHarmlessAndDiesWhereItLands()
	{
		Open();
		Viking viking = VikingSpawnPoint.instance.SpawnViking(0, new Vector3(5f, 0f, 0f));
		// At zero speed the viking stays at x 5, under the rocks' path.
		viking.speed = 0f;
		foreach (Rock.RockType type in new[] { Rock.RockType.EGG, Rock.RockType.STANDARD_ROCK, Rock.RockType.STANDARD_ROCK })
		{
			// Each rock is taken from the rock manager by its type's index, placed at (6, 6, 0)
			// and launched left.
			Rock rock = (Rock)SceneDefs.instance.GetMgr(MgrType.ROCK).ActivateItem((int)type);
			rock.transform.position = new Vector3(6f, 6f, 0f);
			rock.Launch(new Vector3(-1f, 0f, 0f));
			Engine.Run(2f);
			Assert.False(rock);
			// The harmless egg spares the viking, the first real rock kills it, and the second
			// finds no one.
			Assert.Equal(type == Rock.RockType.EGG, (bool)viking);
		}
		// the last one met no one and landed
		Assert.Equal(1, SaveData.instance.CurrentProfile().GetStat((int)Profile.Stat.KILLED_TOTAL));
	}

	// The first lobby and a tutorial overlay hold the slingshot; once the level has ended no rock
	// leaves it until the next assault begins.
	[Fact]
	public void NoRockIsLaunchedInTheLobbyUnderATutorialOverlayOrAfterTheLevelEnds()
	{
		Host.Boot(null);
		Host.Start("level", "0");
		Host.Run("wait 1");
		Profile profile = SaveData.instance.CurrentProfile();
		// A shot in the lobby counts as no rock.
		Shoot(SlingShot.instance);
		Assert.Equal(0, profile.GetStat((int)Profile.Stat.ROCK_TOTAL));
		GlobalObj g = HudTests.Assault();
		// The profile and slingshot are read again after Assault rather than kept from the lobby.
		profile = SaveData.instance.CurrentProfile();
		SlingShot sling = SlingShot.instance;
		g.OnShopTut();
		Host.Run("wait 1");
		Shoot(sling);
		Engine.Run(1f);
		// Under the shop tutorial overlay the shot counts nothing.
		Assert.Equal(0, profile.GetStat((int)Profile.Stat.ROCK_TOTAL));
		Host.Run("wait 8");
		Host.Run("tap OkButton");
		Host.Run("wait 1");
		Assert.Null(g.hudTut);
		Shoot(sling);
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.ROCK_TOTAL));

		// Zero door HP ends the assault within two seconds, after which shots count nothing.
		Fortress.instance.doorHP = 0f;
		Host.Run("wait 2");
		Assert.Equal(AssaultState.END, SceneDefs.instance.assaultState);
		Shoot(sling);
		Engine.Run(1f);
		Assert.Equal(1, profile.GetStat((int)Profile.Stat.ROCK_TOTAL));
		// the restarted level's assault launches again
		Host.Run("tap Restart");
		Host.Run("wait 1");
		// The lobby of the restarted level is cleared so its assault begins and the shot counts.
		g.DestroyLobby();
		Host.Run("wait 1");
		Shoot(SlingShot.instance);
		Assert.Equal(2, profile.GetStat((int)Profile.Stat.ROCK_TOTAL));
	}

	static bool Fake(Rock.RockType type)
	{
		return System.Array.IndexOf(SlingShot.fakeRocks, type) >= 0;
	}

	// Pulls the loaded rock right and down, releases it and waits for the reload.
	static Rock Shoot(SlingShot sling)
	{
		// The rock is read before the pull because after reload the slingshot returns the new
		// rock.
		Rock rock = sling.GetRock().GetComponent<Rock>();
		Press(sling.trans.position);
		Drag(sling.trans.position + new Vector3(3f, -1f, 0f));
		Host.Run("release");
		// The 60-frame cap stops a blocked shot from waiting forever; the fired rock is returned
		// either way.
		for (int i = 0; i < 60 && sling.slingshotState != SlingshotState.LOADED; i++)
			Engine.Frame();
		return rock;
	}

	static void Open()
	{
		HudTests.Assault();
	}

	static void Press(Vector3 world)
	{
		Host.Run("press " + Screen(world));
	}

	static void Drag(Vector3 world)
	{
		Host.Run("drag " + Screen(world));
	}

	static string Screen(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// Invariant culture writes a dot as the decimal mark in every locale.
		return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}
}
