using UnityEngine;

// A wave the scene holds for SceneDefs.SpawnNextWave.
[System.Serializable]
public class Wave : MonoBehaviour
{
	public WaveSpawner.WaveData waveData = new WaveSpawner.WaveData();

	public virtual void Spawn()
	{
		WaveSpawner.instance.SpawnWarriorWave(waveData);
	}
}
