/*
 * Declares the Reward enum (coins, arrow kinds, warriors and reinforcements) on an otherwise empty
 * component.
 */
using UnityEngine;

[System.Serializable]
public class Box : MonoBehaviour
{
	[System.Serializable]
	public enum Reward
	{
		SILVER_COIN,
		GOLD_COIN,
		DOUBLE_ARROW,
		TRIPLE_ARROW,
		POWER_ARROW,
		BERSERKER_ARROW,
		REGULAR_WARRIOR,
		FAST_WARRIOR,
		REINFORCEMENT_GUNNER,
		REINFORCEMENT_ARCHER
	}
}
