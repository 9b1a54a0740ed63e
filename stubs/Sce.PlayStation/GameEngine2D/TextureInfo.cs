// Stand-in for the PSM host's GameEngine2D.TextureInfo (a texture cut into tiles, with the texture's real pixel size).
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class TextureInfo
	{
		/// <summary>
		/// The texture's size in pixels.
		/// </summary>
		public Vector2 TextureSizef { get; private set; }

		public TextureInfo(Texture2D texture) : this(texture, new Vector2i(1, 1))
		{
		}

		/// <summary>
		/// num_tiles (tiles in X and Y) only matters for drawing, so it is not kept.
		/// </summary>
		public TextureInfo(Texture2D texture, Vector2i num_tiles)
		{
			if (texture != null)
				TextureSizef = new Vector2(texture.Width, texture.Height);
		}
	}
}
