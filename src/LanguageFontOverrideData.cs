/*
 * Swaps a TextMesh to a replacement font while CJK fonts are forced. It finds an entry by the
 * mesh's current font name, applies the new font, scales the character size, can set the line
 * spacing and puts the override texture on the renderer's material.
 */
using UnityEngine;

public class LanguageFontOverrideData : MonoBehaviour
{
	[System.Serializable]
	public class FontOverrideData
	{
		public string srcFont;
		public Font font;
		public Texture2D fontOverrideTex;
		public float fontScaleFactor;
		/// <summary>
		/// A negative value keeps the mesh's own line spacing; OverrideFont applies it only when it
		/// is zero or more.
		/// </summary>
		public float lineSpacingOverride = -1;
	}
	
	public FontOverrideData[] fontOverrideData;
	
	public TextMesh OverrideFont( TextMesh text )
	{
		if ( (ConstData.instance.forceCJKFont) && (text) )
		{
			FontOverrideData fontOverride = FindFontOverrideData( text.font.name );
			// Skipping a mesh that already uses the target font keeps characterSize from being
			// scaled twice on repeated calls.
			if ( (fontOverride != null) && (text.font != fontOverride.font) )
			{
				text.font = fontOverride.font;
				text.characterSize *= fontOverride.fontScaleFactor;
				if ( fontOverride.lineSpacingOverride >= 0 )
				{
					text.lineSpacing = fontOverride.lineSpacingOverride;
				}
				
				Renderer r = text.gameObject.renderer;
				r.material.mainTexture = fontOverride.fontOverrideTex;
				
			}
		}
		return text;
	}
	
	public FontOverrideData FindFontOverrideData( string name )
	{
		for( int i = 0; i < fontOverrideData.Length; i++ )
		{
			if ( name == fontOverrideData[i].srcFont )
			{
				return fontOverrideData[i];
			}
		}
		
		return null;
	}
}
