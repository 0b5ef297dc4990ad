/*
 * Makes every live viking in the viking manager and every live vehicle known to VikingSpawnPoint
 * retreat. Destroyed entries are skipped, and the spawn schedule is not touched.
 */
using UnityEngine;

[System.Serializable]
public class SiegeMgr : MonoBehaviour
{
	// The attackers on the field turn back and leave.
	public virtual void Retreat()
	{
		Mgr mgr = SceneDefs.instance.GetMgr(MgrType.VIKING);
		for (int i = 0; i < mgr.items.Count; i++)
			if (mgr.items[i])
				((Viking)mgr.items[i].GetComponent(typeof(Viking))).Retreat();
		// Scheduled spawns carry on after this; stopping them takes VikingSpawnPoint.StopSpawns.
		for (int i = 0; i < VikingSpawnPoint.instance.vehicles.Count; i++)
			if (VikingSpawnPoint.instance.vehicles[i])
				VikingSpawnPoint.instance.vehicles[i].Retreat();
		Debug.Log("Siege retreats");
	}
}
