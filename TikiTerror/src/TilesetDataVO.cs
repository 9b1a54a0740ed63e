/*
 * Holds the boolean grids that TilesetDataParser builds.
 */
namespace TikiTerror
{
public class TilesetDataVO
{
	public bool[,,,] CollisionData;
	public bool[,] KillTiles;
	public bool[,] TunnelTiles;
	public bool[,] LavaPitTiles;
	public bool[,] SpikePitTiles;
}
}
