/*
 * Parsed contents of one level segment, as built by LevelSegmentParser.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Level.Entity;

namespace TikiTerror.Level.Segment {
	public class LevelSegmentVO {
		public static readonly Vector2i BLANK_TILE_INDEX = new Vector2i(int.MinValue, int.MinValue);
		
		public Vector2 Size;
		/// <summary>
		/// Keys are terrain cells and values are tileset tile indices, both with y flipped; cells
		/// with no tile have no entry.
		/// </summary>
		public Dictionary<Vector2i, Vector2i> TerrainTileLookup;
		public List<LevelEntityVO> BackgroundEntities;
		public List<LevelEntityVO> TerrainEntities;
		public List<LevelEntityVO> ForegroundEntities;
		public string TilesetName;
	}
}
