/*
 * Pairs a tutorial button with its starting scale and shop text data.
 */
using UnityEngine;

[System.Serializable]
public class HudTutButtonData
{
	public ButtonEx button;
	public Vector3 buttonInitScale = Vector3.one;
	public ShopTextData textData;
}
