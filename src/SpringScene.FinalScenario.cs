using UnityEngine;
using System.Collections;

public partial class SpringScene : TutorialScene
{
	/// <summary>
	/// Stages advance either on fixed waits or once threat falls to 0, so a stage lasts as long as
	/// the player takes to clear it.
	/// </summary>
	IEnumerator WaitAndSetupScenario()
	{
		// "For the most part, we will just have the stock Viking going fist first. Oh yes, there will be some box carriers and catapults, etc, but they won't be late game enemies"
		DefRockSetup();
		
		SetProgressBarTime(85.0f, 1f);
		
		// Shared by every first-stage type and by the catapults below; changing it shifts both.
		float spawnWaveSeconds = 30.0f; 
		VikingSpawnPoint.instance.SetupPrefabsEx( new VikingSpawnPoint.PrefabSetupData[]{
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_BOW_FAST, 5, spawnWaveSeconds, 1f, false ),
			// Trying OP #7060 "Do players know about the critical fast sword guys in A5 at beginning??"
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_SWORD, 5, spawnWaveSeconds, 1f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_SPEAR_FAST, 5, spawnWaveSeconds, 1.5f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.STEALTH_SPEAR, 3, spawnWaveSeconds, 1.5f, false ), // early to scare players that think NO_SCOPE is the way!
		});

		// TUTORIAL: you will encounter a majority of easy castle vikings while the boxcarriers make camp and wait for assistance
		float waitForCarriers = 20f;

		yield return new WaitForSeconds( waitForCarriers );

		// TUTORIAL: once the boxcarriers finally arrive, a side attack will start forming which you will need to prepare for
		VikingSpawnPoint.instance.pusherPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER;
		// Catapults get only the rest of the 30 s first wave, 30 - 20 = 10 s, because they appear
		// 20 s into it.
		VikingSpawnPoint.instance.SetupVehiclePrefabsEx( new VikingSpawnPoint.PrefabSetupData[]{
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.CATAPULT, 2, spawnWaveSeconds - waitForCarriers, 0f, false ),
		});
		
		// TUTORIAL: as the side attack concludes/is wiped out, your enemies will start to retreat, however the boxcarriers want to create ground around the area
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0f, 0f));

		// temporarily setting the camouflage prefabs to get the spawn rates correct
		InitCamouflage( 1, springCamouflage );
		
		// troop setup 2
		spawnWaveSeconds = 20f;
		
		// reset the tutorial camouflage setup to what you expect, and fuck the other guys up!
		VikingSpawnPoint.instance.SetupPrefabsEx( new VikingSpawnPoint.PrefabSetupData[]{
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_BOW_FAST, 5, spawnWaveSeconds, 1f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_SWORD, 5, spawnWaveSeconds, 1f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_SPEAR_FAST, 5, spawnWaveSeconds, 1.5f, false ),
		});

		// Runs only after the troop setup, so that setup sees camouflage 1 as the note above
		// needs.
		InitCamouflage( 0, springCamouflage );
		
		// TUTORIAL: As they retreat to create their defenses in time for boxcarriers, you will be attacked again hard by some other trials
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0f, 0f));

		// TUTORIAL: once threat has reached 0 again, they will finally send the box carriers out to create a spot for the catapults.
		
		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier( 0.0f, new Box.Reward[]{Box.Reward.POWER_ARROW}, ComputeBoxCarrierSpeedMult() * 1.25f ));

		// The box carrier coroutine above is not yielded on, so this wait alone holds back the
		// final assault, giving time to pick up the power arrow plus 3 s.
		yield return new WaitForSeconds(g_WaitForPickTime + 3f);
			
		// final assault on your location
		VikingSpawnPoint.instance.SetupPrefabsEx( new VikingSpawnPoint.PrefabSetupData[]{
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.GIANT, 7, spawnWaveSeconds, 1f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.ELITE, 8, spawnWaveSeconds, 1f, false ),
		});

		// TUTORIAL: bang bang bang bang bang
		waitForCarriers = 10f;
		
		// 10 + 3 = 13 s, so the bar runs 3 s past the wait below.
		SetProgressBarTime( waitForCarriers+3f, 1f);
	
	    yield return new WaitForSeconds( waitForCarriers );
		
		// final wave
		VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.LARGE_VIKING, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);
		VikingSpawnPoint.instance.SetupPrefabsEx( new VikingSpawnPoint.PrefabSetupData[]{
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_SPEAR_FAST, 10, spawnWaveSeconds-waitForCarriers, 1.5f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.WALK_SWORD, 10, spawnWaveSeconds-waitForCarriers, 1.5f, false ),
			new VikingSpawnPoint.PrefabSetupData( VikingSpawnPoint.VikingType.STEALTH_SPEAR, 3, spawnWaveSeconds-waitForCarriers, 1.5f, false ),
		});
		
		// Set only after the final wave's prefabs are in place; the coroutine ends here.
		assaultState = AssaultState.FINAL_WAVE;
	}

}
