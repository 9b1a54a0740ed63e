using System.Xml.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using elsavex.Util;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	/// <summary>
	/// Reads a texture-atlas XML manifest into frames with UVs already normalized to the atlas
	/// size.
	/// </summary>
	public static class SpriteAtlasParser
	{
		private class RawFrameVO
		{
			public string Name;
			public Vector2i AtlasPosition;
			public Vector2i OffsetPosition;
			public Vector2i OriginalSize;
			public Vector2i TrimmedSize;
		}

		/// <summary>
		/// The query below is lazy, so attribute errors are thrown while the loop runs. A repeated
		/// sprite name throws in Add.
		/// </summary>
		public static SpriteAtlasVO ParseAtlas(XDocument xml, string baseAssetPath)
		{
			SpriteAtlasVO atlasVO = new SpriteAtlasVO();
			atlasVO.SpriteLookup = new Dictionary<string, SpriteFrameVO>();
			getAtlasAttributes(xml.Element("TextureAtlas"), baseAssetPath, out atlasVO.AtlasPath, out atlasVO.AtlasSize);

			// grab all the sprite atlas data we will need
			var rawFrames = xml.Root.Elements("sprite").Select(frame => new RawFrameVO()
			{	Name			= frame.Attribute("n").Value
					,AtlasPosition	= new Vector2i((int) frame.Attribute("x"), (int) frame.Attribute("y"))
					,TrimmedSize	= new Vector2i((int) frame.Attribute("w"), (int) frame.Attribute("h"))
					,OffsetPosition	= new Vector2i(XMLUtil.getAttributeOrDefault(frame, "oX", 0), XMLUtil.getAttributeOrDefault(frame, "oY", 0))
					,OriginalSize	= new Vector2i(XMLUtil.getAttributeOrDefault(frame, "oW", (int) frame.Attribute("w")), XMLUtil.getAttributeOrDefault(frame, "oH", (int) frame.Attribute("h")))
			});

			// Parse the raw frames into SpriteFrameVOs that are actually usable
			foreach(RawFrameVO rawFrame in rawFrames)
			{
				SpriteFrameVO frame = new SpriteFrameVO();
				frame.FrameSize = rawFrame.TrimmedSize.Vector2();
				frame.FrameOffset = rawFrame.OffsetPosition.Vector2();
				frame.OriginalSize = rawFrame.OriginalSize.Vector2();
				// Flips to a bottom-left origin. For example, with original height 64, oY 10 and
				// trimmed height 40, the offset Y becomes 64 - 50 = 14.
				frame.FrameOffset.Y = rawFrame.OriginalSize.Y - (frame.FrameOffset.Y + frame.FrameSize.Y);	// offset's Y value starts in the top left so adjust computed offset to be from bottom left
				precomputeFrameUV(rawFrame, atlasVO.AtlasSize, out frame.Cached_UV_TRS);
				atlasVO.SpriteLookup.Add(rawFrame.Name, frame);
			}

			return atlasVO;
		}

		static void getAtlasAttributes(XElement atlasEl, string baseAssetPath, out string atlasPath, out Vector2 atlasSize)
		{
			atlasPath = baseAssetPath + atlasEl.Attribute("imagePath").Value;
			atlasSize = new Vector2(
				float.Parse(atlasEl.Attribute("width").Value)
				,float.Parse(atlasEl.Attribute("height").Value)
			);
		}
		
		static void precomputeFrameUV(RawFrameVO rawFrame, Vector2 atlasSize, out TRS result)
		{
			result = new TRS();
			// Flips Y the same way. For example, in a 512-high atlas a frame at y 100 with height
			// 50 gets T.Y = 362, which normalizes to about 0.707.
			result.T = new Vector2(rawFrame.AtlasPosition.X, atlasSize.Y - (rawFrame.AtlasPosition.Y + rawFrame.TrimmedSize.Y));	// create translation for u/v by shifting to the frame position in atlas & 'Y' has to be measured from bottom up, not top down
			result.T = result.T / atlasSize;	// normalize it
			result.R = Vector2.UnitX;	// no rotation...
			result.S = rawFrame.TrimmedSize.Vector2() / atlasSize;	// scale by size of the trimmed sprite in the atlas
		}
	}
}
