using UnityEngine;

[System.Serializable]
public class RateDialog : MonoBehaviour
{
}
