/*
 * Holds a pixel rectangle relative to the segments and the tile index range it touches.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using TikiTerror.Core;

namespace TikiTerror
{
/// <summary>
/// Uses pixel para w/ top left as origin
/// </summary>

public class SegmentBoundsVO
{
	public Vector2 PixelMin;
	public Vector2 PixelMax;
	public Vector2 PixelSize { get { return PixelMax - PixelMin; } }
	public Vector2i IndexMin;
	public Vector2i IndexMax;
	public Vector2i IndexSize { get { return IndexMax - IndexMin; } }

	public SegmentBoundsVO(Vector2 pixelMin, Vector2 pixelMax)
	{
		PixelMin = pixelMin;
		PixelMax = pixelMax;
		// Floor for the minimum and ceiling for the maximum include partly covered tiles; with
		// TILE_SIZE 32, pixels 40 to 100 give indices 1 to 4, with 4 exclusive.
		IndexMin = new Vector2i((int) FMath.Floor(PixelMin.X / GameConstants.TILE_SIZE), (int) FMath.Floor(PixelMin.Y / GameConstants.TILE_SIZE));;
		IndexMax = new Vector2i((int) FMath.Ceiling(PixelMax.X / GameConstants.TILE_SIZE), (int) FMath.Ceiling(PixelMax.Y / GameConstants.TILE_SIZE));
	}

	public static int ToFlatIndex(int x, int y, Vector2i size)
	{
		// Row-major: each y skips one full row of size.X entries.
		return size.X * y + x;
	}
}
}
