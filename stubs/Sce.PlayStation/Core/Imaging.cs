// Stand-in for the PSM host's Sce.PlayStation.Core.Imaging: images report the PNG's real size; fonts draw nothing.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontAlias
	{
		System = 0,
	}

	public enum FontStyle
	{
		Regular = 0,
		Bold,
		Italic,
	}

	public struct ImageSize
	{
		public int Width;
		public int Height;

		public ImageSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public struct ImageRect
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public ImageRect(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
	}

	/// <summary>
	/// An encoded image in memory. Decode checks it is a PNG and takes its size; no pixels are decoded.
	/// </summary>
	public class Image : IDisposable
	{
		readonly byte[] data;
		ImageSize size;

		public Image(byte[] fileImage)
		{
			data = fileImage;
		}

		public ImageSize Size { get { return size; } }

		/// <summary>
		/// Throws when the data is not a PNG image.
		/// </summary>
		public void Decode()
		{
			size = PngHeader.Read(data);
		}

		/// <summary>
		/// Blank RGBA pixels of the image's size.
		/// </summary>
		public byte[] ToBuffer()
		{
			return new byte[size.Width * size.Height * 4];
		}

		/// <summary>
		/// Writes the encoded image unchanged.
		/// </summary>
		public void SaveAs(string fileName)
		{
			File.WriteAllBytes(fileName, data);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A font that draws nothing; text width is estimated from the size.
	/// </summary>
	public class Font : IDisposable
	{
		readonly int size;

		public Font(string fileName, int size, FontStyle style)
		{
			this.size = size;
		}

		public int GetTextWidth(string text)
		{
			return text == null ? 0 : text.Length * size * 3 / 5;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Reads width and height from a PNG's IHDR chunk.
	/// </summary>
	internal static class PngHeader
	{
		static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		internal static ImageSize Read(byte[] data)
		{
			if (data == null || data.Length < 24)
			{
				throw new ArgumentException("not a PNG image");
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					throw new ArgumentException("not a PNG image");
				}
			}
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
			{
				throw new ArgumentException("PNG image without IHDR header");
			}
			return new ImageSize(readInt32(data, 16), readInt32(data, 20));
		}

		static int readInt32(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}
}
