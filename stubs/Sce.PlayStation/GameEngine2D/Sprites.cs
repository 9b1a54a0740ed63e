// Stand-in for the PSM host's GameEngine2D sprites (SpriteBase, SpriteUV, SpriteList, RawSpriteTile, RawSpriteTileList): geometry and state, no drawing.
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// A textured quad. Quad is its rectangle in local space (a field, so callers assign through it);
	/// its content bounds are the box around Quad.
	/// </summary>
	public class SpriteBase : Node
	{
		public TRS Quad = TRS.Quad0_1;
		public bool FlipU;
		public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		public TextureInfo TextureInfo { get; set; }

		public SpriteBase()
		{
		}

		public SpriteBase(TextureInfo texture_info)
		{
			TextureInfo = texture_info;
		}

		/// <summary>
		/// The size in pixels of the part of the texture the sprite shows.
		/// </summary>
		public virtual Vector2 CalcSizeInPixels()
		{
			return TextureInfo != null ? TextureInfo.TextureSizef : Vector2.Zero;
		}

		/// <summary>
		/// Moves Quad so that its centre is at the local origin.
		/// </summary>
		public void CenterSprite()
		{
			Vector2 center = Quad.Center;
			Quad.T = new Vector2(Quad.T.X - center.X, Quad.T.Y - center.Y);
		}

		public override Bounds2 GetlContentLocalBounds()
		{
			return Quad.Bounds2();
		}

		public override bool GetContentWorldBounds(ref Bounds2 bounds)
		{
			bounds = LocalBoundsToWorld(GetlContentLocalBounds());
			return true;
		}
	}

	/// <summary>
	/// A sprite that shows the UV rectangle of its texture (UV in texture fractions, (0,0) bottom left).
	/// </summary>
	public class SpriteUV : SpriteBase
	{
		public TRS UV = TRS.Quad0_1;

		public SpriteUV()
		{
		}

		public SpriteUV(TextureInfo texture_info) : base(texture_info)
		{
		}

		public override Vector2 CalcSizeInPixels()
		{
			return TextureInfo != null ? UV.S * TextureInfo.TextureSizef : Vector2.Zero;
		}
	}

	/// <summary>
	/// A batch of sprites sharing one texture; its children are the sprites.
	/// </summary>
	public class SpriteList : Node
	{
		public TextureInfo TextureInfo;
		public Vector4 Color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		public SpriteList(TextureInfo texture_info)
		{
			TextureInfo = texture_info;
		}
	}

	/// <summary>
	/// One tile of a tiled texture placed at Quad.
	/// </summary>
	public struct RawSpriteTile
	{
		public TRS Quad;
		public Vector2i TileIndex2D;
		public bool FlipU;
		public bool FlipV;

		public RawSpriteTile(TRS positioning, Vector2i tile_index, bool flipu, bool flipv)
		{
			Quad = positioning;
			TileIndex2D = tile_index;
			FlipU = flipu;
			FlipV = flipv;
		}
	}

	/// <summary>
	/// A node that draws a list of tiles of one texture (here it only keeps the list).
	/// </summary>
	public class RawSpriteTileList : Node
	{
		public List<RawSpriteTile> Sprites = new List<RawSpriteTile>();
		public TextureInfo TextureInfo;

		public RawSpriteTileList(TextureInfo texture_info)
		{
			TextureInfo = texture_info;
		}
	}
}
