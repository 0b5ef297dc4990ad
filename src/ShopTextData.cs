using UnityEngine;

// The text mesh inside a bounding box, with the size it must fit in.
[System.Serializable]
public class ShopTextData
{
	public Transform boundBox;
	public TextMesh main;
	public float size;
	public float fontSize;
	public int multiLineCount;

	public ShopTextData(Transform boundBox, float size, float fontSize, int multiLineCount)
	{
		this.boundBox = boundBox;
		this.size = size;
		this.fontSize = fontSize;
		this.multiLineCount = multiLineCount;
		main = boundBox.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
	}

	public virtual void SetText(string text)
	{
		if (main)
			main.text = text;
	}
}
