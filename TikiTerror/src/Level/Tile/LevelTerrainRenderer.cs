/*
 * Draws the terrain tiles of the active level segments that fall inside the renderer's local view.
 * The tile sheet texture comes from TexturePool, is split into a grid of TILE_SIZE cells, and is
 * released again on unmanaged disposal. Every Update returns all current tile sprites to a pool,
 * converts the view bounds to segment tile indices through the segment controller, looks up a
 * sheet tile for each index and places a pooled sprite at that tile's world position.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.HighLevel.GameEngine2D.Sprite;

using TikiTerror.Level.Base;
using TikiTerror.Level.Segment;
using TikiTerror.Camera;
using TikiTerror.Core;
using TikiTerror.Config;

using elsavex.Core.Texture;

namespace TikiTerror.Level.Tile
{
public class LevelTerrainRenderer : BaseLevelRenderer<RawSpriteTileList>
{
protected RawSpriteTilePool tilePool;
protected LevelSegmentController segmentController;
protected string sheetPath;

public LevelTerrainRenderer(LevelSegmentController segmentController, ParallaxCamera2D camera) 
                            : base(camera, createDisplay(segmentController))
{
	this.segmentController = segmentController;
	tilePool = new RawSpriteTilePool();
	// Stored so disposal can release the same texture that createDisplay acquired.
	sheetPath = getSheetPath(segmentController);
}

protected static string getSheetPath(LevelSegmentController segmentController)
{
	return AssetMappingLookup.GetTilesetDescriptorByName(segmentController.TilesetName).TileSheetPath;
}

protected static RawSpriteTileList createDisplay(LevelSegmentController segmentController)
{
	string path = getSheetPath(segmentController);
	Texture2D tex = TexturePool.AquireTexture(path);
	// The grid size is the texture size divided by TILE_SIZE; a 256-pixel sheet with a tile size
	// of 32 gives 8 columns.
	return new RawSpriteTileList(new TextureInfo(tex, new Vector2i(tex.Width / GameConstants.TILE_SIZE, tex.Height / GameConstants.TILE_SIZE)));
}

#region Base Methods

public override void Update()
{
	Bounds2 localRenderBounds = getLocalRenderBounds();
	// Tiles go back to the pool before the list is cleared so they can be reused below.
	Display.Sprites.ForEach(delegate(RawSpriteTile tile){ tilePool.ReleaseTile(tile); });
	Display.Sprites.Clear();

	SegmentBoundsVO segmentBounds = segmentController.WorldBoundsToSegmentBounds(localRenderBounds);
	
	segmentController.ForEachTerrainIndexOverlappingWorldBounds(segmentBounds, delegate(Vector2i terrainIndex)
	{
		Vector2i selectedTile;
		if(!segmentController.TryGetTileIndexForSegmentPos(terrainIndex, out selectedTile))
			return;
			
		TRS trs = new TRS()
		{
			T = new Vector2(terrainIndex.X * GameConstants.TILE_SIZE + segmentController.SegmentWorldLeft, terrainIndex.Y * GameConstants.TILE_SIZE),
			R = Vector2.UnitX,
			S = new Vector2(GameConstants.TILE_SIZE, GameConstants.TILE_SIZE)
		};
		Display.Sprites.Add(tilePool.AquireTile(trs, selectedTile));
	});
}

protected override void disposeUnManaged()
{
    // Clearing the path after release stops the texture from being released a second time.
    if(sheetPath != null && sheetPath != "")
    {
        TexturePool.ReleaseTexture(sheetPath);
        sheetPath = null;
    }
    base.disposeUnManaged();
}

#endregion
}
}
