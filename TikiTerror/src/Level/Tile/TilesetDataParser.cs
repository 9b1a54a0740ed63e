/*
 * Turns a tileset XML document into per-tile boolean grids. Each element's text is split into
 * lines, and the lines are reversed so row 0 is the last line of text; every character becomes one
 * entry, with '1' true and anything else false. The collision grid is read at cell resolution,
 * CELLS_IN_TILE characters per tile side, while the kill, tunnel, burn and impale grids have one
 * character per tile. The tileset is sized from the collision line count and treated as square.
 */
using System;
using System.Xml.Linq;

using TikiTerror.Core;

namespace TikiTerror.Level.Tile
{
public static class TilesetDataParser
{
	public static TilesetDataVO ParseTilesetData(XDocument xml)
	{
		char[] newLineArr = Environment.NewLine.ToCharArray();
		string collisionString = xml.Root.Element("CollisionGrid").Value;
		string[] collisionLines = collisionString.Split(newLineArr); //convert to string array
		Array.Reverse(collisionLines);
	
		// Example: with CELLS_IN_TILE 4, 32 collision lines give 8 tiles across and, since height
		// is set equal, 8 tiles down.
		int tilesetWidthInTiles = collisionLines.Length / GameConstants.CELLS_IN_TILE;
		int tilesetHeightInTiles = tilesetWidthInTiles;
		bool[,,,] collisionData = new bool[tilesetWidthInTiles, tilesetHeightInTiles, GameConstants.CELLS_IN_TILE, GameConstants.CELLS_IN_TILE];

		for(int y=0; y<collisionLines.Length; y++)
		{
			int tY = y / GameConstants.CELLS_IN_TILE;
			int cellY = y % GameConstants.CELLS_IN_TILE;
		
			char[] collisionRow = collisionLines[y].ToCharArray();
			for(int x=0; x<collisionRow.Length; x++)
			{
				int tX = x / GameConstants.CELLS_IN_TILE;
				int cellX = x % GameConstants.CELLS_IN_TILE;
				// Indexed as tile x, tile y, then cell x and cell y within that tile.
				collisionData[tX,tY,cellX,cellY] = bitCharToBool(collisionRow[x]);
			}
		}

		string killString = xml.Root.Element("KillTiles").Value;
		string[] killLines = killString.Split(newLineArr);
		Array.Reverse(killLines);
		bool[,] killData = new bool[tilesetWidthInTiles, tilesetWidthInTiles];

		for(int y=0; y<killLines.Length; y++)
		{
			char[] killChars = killLines[y].ToCharArray();
			for(int x=0; x<killChars.Length; x++)
			{
				// One character per tile here, so x and y are tile indices directly.
				killData[x, y] = bitCharToBool(killChars[x]);
			}
		}

		string tunnelString = xml.Root.Element("TunnelTiles").Value;
		string[] tunnelLines = tunnelString.Split(newLineArr); //convert to string array
		Array.Reverse(tunnelLines);
		bool[,] tunnelData = new bool[tilesetWidthInTiles, tilesetWidthInTiles];

		for(int y=0; y<tunnelLines.Length; y++)
		{
			char[] tunnelChars = tunnelLines[y].ToCharArray();
			for(int x=0; x<tunnelChars.Length; x++)
			{
				tunnelData[x, y] = bitCharToBool(tunnelChars[x]);
			}
		}

		string burnString = xml.Root.Element("BurnTile").Value;
		// Split with no arguments, which breaks on any whitespace instead of the newline
		// characters used by the other grids.
		string[] burnLines = burnString.Split(); //convert to string array
		Array.Reverse(burnLines);
		bool[,] burnData = new bool[tilesetWidthInTiles, tilesetWidthInTiles];

		for(int y=0; y<burnLines.Length; y++)
		{
			char[] burnChars = burnLines[y].ToCharArray();
			for(int x=0; x<burnChars.Length; x++)
			{
				burnData[x, y] = bitCharToBool(burnChars[x]);
			}
		}

		string impaleString = xml.Root.Element("ImpaleTile").Value;
		string[] impaleLines = impaleString.Split(newLineArr); //convert to string array
		Array.Reverse(impaleLines);
		bool[,] impaleData = new bool[tilesetWidthInTiles, tilesetWidthInTiles];

		for(int y=0; y<impaleLines.Length; y++)
		{
			char[] impaleChars = impaleLines[y].ToCharArray();
			for(int x=0; x<impaleChars.Length; x++)
			{
				impaleData[x, y] = bitCharToBool(impaleChars[x]);
			}
		}
		// Burn data is exposed as LavaPitTiles and impale data as SpikePitTiles.
		return new TilesetDataVO()
		{
			CollisionData = collisionData,
			KillTiles = killData,
			TunnelTiles = tunnelData,
			LavaPitTiles = burnData,
			SpikePitTiles = impaleData
		};
	}

	static bool bitCharToBool(char c)
	{
		return (c == '1');
	}
}
}
