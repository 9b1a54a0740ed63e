// Stand-in for the PSM host's Sce.PlayStation.Core.Graphics: a headless 960x544 screen paced at 60 frames per second, and textures that report their image's real size.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat
	{
		None = 0,
		Rgba,
		Rgba4444,
	}

	public enum DrawMode
	{
		Points = 0,
		Lines,
		LineStrip,
		Triangles,
		TriangleStrip,
		TriangleFan,
	}

	/// <summary>
	/// The screen's frame buffer: 960x544, as on the device.
	/// </summary>
	public class FrameBuffer
	{
		internal const int ScreenWidth = 960;
		internal const int ScreenHeight = 544;

		public int Width { get { return ScreenWidth; } }
		public int Height { get { return ScreenHeight; } }
		public float AspectRatio { get { return (float)ScreenWidth / ScreenHeight; } }
		public ImageRect Rectangle { get { return new ImageRect(0, 0, ScreenWidth, ScreenHeight); } }
	}

	/// <summary>
	/// Draws nothing; SwapBuffers waits so that frames run at 60 per second.
	/// </summary>
	public class GraphicsContext : IDisposable
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static long nextFrameTicks;

		readonly FrameBuffer screen = new FrameBuffer();

		public FrameBuffer Screen { get { return screen; } }

		public void Clear()
		{
		}

		public void SetTexture(int index, Texture texture)
		{
		}

		public void DrawArrays(DrawMode mode, int first, int count)
		{
		}

		/// <summary>
		/// Sleeps until 1/60 s after the previous frame's deadline; a frame that is already late
		/// does not sleep and starts a new cadence.
		/// </summary>
		public void SwapBuffers()
		{
			long frame = Stopwatch.Frequency / 60;
			long now = clock.ElapsedTicks;
			if (nextFrameTicks > now)
			{
				Thread.Sleep(TimeSpan.FromSeconds((double)(nextFrameTicks - now) / Stopwatch.Frequency));
				nextFrameTicks += frame;
			}
			else
			{
				nextFrameTicks = now + frame;
			}
		}

		public void Dispose()
		{
		}
	}

	public abstract class Texture : IDisposable
	{
		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// Holds no pixels; its size is the PNG's own (read from the header) or the one given.
	/// </summary>
	public class Texture2D : Texture
	{
		public int Width { get; private set; }
		public int Height { get; private set; }
		public PixelFormat Format { get; private set; }

		public Texture2D(string fileName, bool mipmap)
			: this(fileName, mipmap, PixelFormat.Rgba)
		{
		}

		/// <summary>
		/// A missing file throws FileNotFoundException, as on the device.
		/// </summary>
		public Texture2D(string fileName, bool mipmap, PixelFormat format)
			: this(File.ReadAllBytes(fileName), mipmap, format)
		{
		}

		public Texture2D(byte[] fileImage, bool mipmap, PixelFormat format)
		{
			ImageSize size = PngHeader.Read(fileImage);
			Width = size.Width;
			Height = size.Height;
			Format = format;
		}

		public Texture2D(int width, int height, bool mipmap, PixelFormat format)
		{
			Width = width;
			Height = height;
			Format = format;
		}

		public void SetPixels(int level, byte[] pixels, PixelFormat format)
		{
		}
	}
}
