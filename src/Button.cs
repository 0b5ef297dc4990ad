/*
 * A component holding a button's tag, which Boot sets to the button's name.
 */
using UnityEngine;

[System.Serializable]
public class Button : MonoBehaviour
{
	public string buttonTag = string.Empty;
	public int buttonType;
}
