using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TikiTerror.Level.Tile
{
	public class TilesetDescriptorVO
	{
		/// <summary>
		/// TileSize is measured in cell texels.
		/// </summary>
		public Vector2 TileSize; //in cell texels
		public Vector2i TileCount; //i.e. size on sheet
		public string TileSheetPath;
		public string TileDataPath;
	}
}
