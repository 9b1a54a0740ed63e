/*
 * Holds one parsed atlas: the texture path, its pixel size, and its frames keyed by sprite name.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	public class SpriteAtlasVO
	{
		public string AtlasPath;
		public Vector2 AtlasSize;

		public Dictionary<string, SpriteFrameVO> SpriteLookup;

		public SpriteAtlasVO()
		{
			
		}

		public SpriteFrameVO GetFrameFor(string frameName)
		{
			return SpriteLookup[frameName];
		}

		/// <summary>
		/// Returns frames in the order the names are given, and an empty call returns an empty
		/// array. An unknown name throws from the dictionary indexer.
		/// </summary>
		public SpriteFrameVO[] GetFramesFor(params string[] frameNames)
		{
			SpriteFrameVO[] frames = new SpriteFrameVO[frameNames.Length];
			for(int i = 0; i < frameNames.Length; i++)
				frames[i] = GetFrameFor(frameNames[i]);
			return frames;
		}
	}
}
