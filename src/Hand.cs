using UnityEngine;

[System.Serializable]
public class Hand : MonoBehaviour
{
}
