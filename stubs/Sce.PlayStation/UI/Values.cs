// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI value and settings types (colours, fonts, image assets).
using System;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.UI
{
	public struct UIColor
	{
		public float R;
		public float G;
		public float B;
		public float A;

		public UIColor(float r, float g, float b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}
	}

	/// <summary>
	/// Fonts are not opened: the settings are only kept.
	/// </summary>
	public class UIFont
	{
		public FontAlias Alias { get; set; }
		public float Size { get; set; }
		public FontStyle Style { get; set; }
		public string FileName { get; set; }

		public UIFont(FontAlias alias, float size, FontStyle style)
		{
			Alias = alias;
			Size = size;
			Style = style;
		}

		public static void ClearCache()
		{
		}
	}

	public struct NinePatchMargin
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public NinePatchMargin(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	public class CustomButtonImageSettings
	{
		public ImageAsset BackgroundNormalImage { get; set; }
		public ImageAsset BackgroundPressedImage { get; set; }
		public ImageAsset BackgroundDisabledImage { get; set; }
		public NinePatchMargin BackgroundNinePatchMargin { get; set; }
	}

	public class TextShadowSettings
	{
		public UIColor Color { get; set; }
		public float HorizontalOffset { get; set; }
		public float VerticalOffset { get; set; }
	}

	/// <summary>
	/// An image file for widgets. The PNG header is read for the real size; a missing file throws.
	/// </summary>
	public class ImageAsset : IDisposable
	{
		public string FilePath { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public bool Ready { get { return true; } }

		public ImageAsset(string filePath) : this(filePath, false)
		{
		}

		public ImageAsset(string filePath, bool asynchronous)
		{
			FilePath = filePath;
			ImageSize size = PngHeader.Read(File.ReadAllBytes(filePath));
			Width = size.Width;
			Height = size.Height;
		}

		public void Dispose()
		{
		}
	}
}
