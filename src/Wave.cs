using UnityEngine;

[System.Serializable]
public class Wave : MonoBehaviour
{
}
