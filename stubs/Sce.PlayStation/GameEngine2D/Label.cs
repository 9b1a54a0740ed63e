// Stand-in for the PSM host's GameEngine2D.Label and FontMap (text node and its glyph atlas; nothing is drawn, the text size is estimated).
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// The characters of a font at one size. Only the cell size is kept, to size labels.
	/// </summary>
	public class FontMap : IDisposable
	{
		internal float CharWidth;
		internal float CharHeight;

		/// <summary>
		/// fontsize is the size of the glyph texture and is not used.
		/// </summary>
		public FontMap(Font font, string charset, int fontsize)
		{
			int count = string.IsNullOrEmpty(charset) ? 1 : charset.Length;
			CharWidth = (float)font.GetTextWidth(charset) / count;
			// The stand-in's fonts give no height; a cell is taken as 5/3 of the average width.
			CharHeight = CharWidth * 5.0f / 3.0f;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A line of text; its content bounds start at the local origin and grow with the text.
	/// </summary>
	public class Label : Node
	{
		public string Text;
		public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		FontMap fontMap;

		public Label(string text, FontMap fontmap)
		{
			Text = text;
			fontMap = fontmap;
		}

		public override Bounds2 GetlContentLocalBounds()
		{
			int length = Text == null ? 0 : Text.Length;
			float width = fontMap == null ? 0.0f : fontMap.CharWidth * length;
			float height = fontMap == null ? 0.0f : fontMap.CharHeight;
			return new Bounds2(new Vector2(0.0f, 0.0f), new Vector2(width, height));
		}
	}
}
