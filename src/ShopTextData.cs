using UnityEngine;
using System.Text;

// The text mesh inside a bounding box. A line holds size / characterSize characters (13.5 / 0.2 is
// 67); the text is wrapped at spaces into at most multiLineCount lines (0 counts as one), and
// the characters shrink until it fits.
[System.Serializable]
public class ShopTextData
{
	public Transform boundBox;
	public TextMesh main;
	public float size;
	public float fontSize;
	public int multiLineCount;
	// the mesh's own font, put back before each override
	public Font font;

	public ShopTextData(Transform boundBox, float size, float fontSize, int multiLineCount)
	{
		this.boundBox = boundBox;
		this.size = size;
		this.fontSize = fontSize;
		this.multiLineCount = multiLineCount;
		main = boundBox.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		font = main ? main.font : null;
	}

	public virtual void SetText(string text)
	{
		if (!main)
			return;
		int maxLines = Mathf.Max(1, multiLineCount);
		float charSize = fontSize;
		string wrapped = Wrap(text, size / charSize);
		while (wrapped.Split('\n').Length > maxLines && charSize > fontSize * 0.25f)
		{
			charSize *= 0.9f;
			wrapped = Wrap(text, size / charSize);
		}
		main.text = wrapped;
		main.font = font;
		main.characterSize = charSize;
		OverrideFont(main);
	}

	// the language's own font, where one overrides this text's
	public static TextMesh OverrideFont(TextMesh mesh)
	{
		LanguageFontOverrideData fonts = Object.FindObjectOfType(typeof(LanguageFontOverrideData)) as LanguageFontOverrideData;
		if (fonts && mesh.font && mesh.renderer)
			fonts.OverrideFont(mesh);
		return mesh;
	}

	// A text drawn as the HUD's own are: in the star counter prefab's font and material.
	public static TextMesh AddText(GameObject go)
	{
		TextMesh hud = GlobalObj.instance.starCountPrefab.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		go.AddComponent(typeof(MeshRenderer)).renderer.sharedMaterial = hud.renderer.sharedMaterial;
		TextMesh text = go.AddComponent(typeof(TextMesh)) as TextMesh;
		text.font = hud.font;
		return text;
	}

	static string Wrap(string text, float lineLength)
	{
		StringBuilder sb = new StringBuilder();
		int lineStart = 0;
		foreach (string word in text.Split(' '))
		{
			if (sb.Length > lineStart && sb.Length - lineStart + 1 + word.Length > lineLength)
			{
				sb.Append('\n');
				lineStart = sb.Length;
			}
			else if (sb.Length > lineStart)
				sb.Append(' ');
			sb.Append(word);
		}
		return sb.ToString();
	}
}
