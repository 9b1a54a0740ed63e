/*
 * Shares one Texture2D per path through reference counting. AquireTexture loads a file or embedded
 * texture on first request and raises its count, and ReleaseTexture lowers it, disposing and
 * forgetting the texture at zero. Per-path preferred pixel formats, Rgba by default, are read only
 * when a texture is created, so SetPreferredFormat affects only textures created afterwards.
 * SeedTexture pools raw pixel data under a path with a count of zero.
 */
using System;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.Collections.Generic;
using elsavex.Util;
using Sce.PlayStation.Core.Imaging;
using Math = Sce.PlayStation.HighLevel.GameEngine2D.Base.Math;

namespace elsavex.Core.Texture
{
	public static class TexturePool
	{
		private const PixelFormat DEFAULT_FORMAT = PixelFormat.Rgba;
		private static Dictionary<string, Texture2D> activeTextureLookup = new Dictionary<string, Texture2D>();
		private static Dictionary<string, int> activeTextureReferenceCount = new Dictionary<string, int>();
		private static Dictionary<string, PixelFormat> formatLookup = new Dictionary<string, PixelFormat>();

		public static void ReleaseTexture(string path) {
			if (!activeTextureReferenceCount.ContainsKey(path)) {
				return;
			}
			
			int newRefCount;
			// A count at zero or below disposes the texture and removes both of its lookup
			// entries; unknown paths are ignored.
			activeTextureReferenceCount[path] =  newRefCount = activeTextureReferenceCount[path] - 1;

			if (newRefCount <= 0) {
				disposeTexture(path);
			}
		}

		public static void SetPreferredFormat(string path, PixelFormat format) {
			if (formatLookup.ContainsKey(path)) {
				formatLookup[path] = format;
				return;
			}
			
			formatLookup.Add(path, format);
		}
		
		public static PixelFormat GetPreferredFormat(string path) {
			return (formatLookup.ContainsKey(path)) ? formatLookup[path] : DEFAULT_FORMAT;
		}

		public static Texture2D AquireTexture(string path) {
			return AquireTexture(path, false);
		}
		
		public static Texture2D AquireTexture(string path, bool isEmbeddedResource) {
			Texture2D texture;
			
			if (activeTextureReferenceCount.ContainsKey(path)) {
				texture = activeTextureLookup[path];
			} else {
				texture = createTexture(path, isEmbeddedResource);
			}

			// A newly created texture was pooled with count 0, so the first acquire leaves it at
			// 1.
			activeTextureReferenceCount[path] = activeTextureReferenceCount[path] + 1;
			return texture;
		}

		/// <summary>
		/// The path must not be pooled yet, since poolTexture uses Dictionary.Add and throws on a
		/// duplicate key. The data is read as Rgba whatever the preferred format.
		/// </summary>
		public static void SeedTexture(string path, byte[] data, ImageSize size) {
			Console.WriteLine("Seeding: " + path);
			PixelFormat format = GetPreferredFormat(path);
			Texture2D texture = new Texture2D(size.Width, size.Height, false, format);
			texture.SetPixels(0, data, PixelFormat.Rgba);
			poolTexture(path, texture);
		}

		public static bool HasTexture(string path) {
			return activeTextureLookup.ContainsKey(path);
		}

		/// <summary>
		/// Logs each texture and sums width and height passed through GreatestOrEqualPowerOf2,
		/// times bytes per pixel, so a 256 x 128 Rgba texture adds 131072. Formats other than Rgba
		/// and Rgba4444 add 0.
		/// </summary>
		public static uint GetTotalTextureMemeory() {
			uint total = 0;
			foreach(KeyValuePair<string, Texture2D> pair in activeTextureLookup) {
				Console.WriteLine(Math.GreatestOrEqualPowerOf2(pair.Value.Width) + " x " + Math.GreatestOrEqualPowerOf2(pair.Value.Height) + " - " + activeTextureReferenceCount[pair.Key] + " " + pair.Key);
				total += (uint)(Math.GreatestOrEqualPowerOf2(pair.Value.Width) * Math.GreatestOrEqualPowerOf2(pair.Value.Height)) * getBytesPerPixel(pair.Value.Format);
			}
			
			return total;
		}

		private static uint getBytesPerPixel(PixelFormat format) {
			switch(format) {
			case PixelFormat.Rgba: return 4;
			case PixelFormat.Rgba4444: return 2;
			default:
				Console.WriteLine("Format not supported yet");
				return 0;
			}
		}

		private static Texture2D createTexture(string path, bool isEmbeddedResource) {
			PixelFormat format = GetPreferredFormat(path);
			Texture2D tex = isEmbeddedResource ? AssetUtil.CreateTextureFromEmbeddedFile(path, format) : new Texture2D(path, false, format);
			poolTexture(path, tex);
			return tex;
		}

		private static void disposeTexture(string path) {
			activeTextureLookup[path].Dispose();
			unPoolTexture(path);
		}

		private static void poolTexture(string path, Texture2D texture) {
			activeTextureLookup.Add(path, texture);
			activeTextureReferenceCount.Add(path, 0);
		}

		private static void unPoolTexture(string path) {
			activeTextureReferenceCount.Remove(path);
			activeTextureLookup.Remove(path);
		}
	}
}
