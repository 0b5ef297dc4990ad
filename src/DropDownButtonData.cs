/*
 * Serializable state of one drop-down button: its object, an active flag, a blinking flag and an
 * onFactor value.
 */
using UnityEngine;

[System.Serializable]
public class DropDownButtonData
{
	public GameObject obj;
	public bool active = true;
	public bool blinking;
	public float onFactor;
}
