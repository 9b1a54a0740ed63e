/*
 * Recycles RawSpriteTile objects through a first-in, first-out queue. AquireTile reuses the oldest
 * released tile and overwrites its quad and tile index, or builds a new tile when the queue is
 * empty; ReleaseTile hands a tile back for reuse.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	public class RawSpriteTilePool
	{
		private Queue<RawSpriteTile> pool;

		public RawSpriteTilePool()
		{
			pool = new Queue<RawSpriteTile>();
		}

		public RawSpriteTile AquireTile(TRS positioning, Vector2i tileIndex)
		{
			RawSpriteTile tile;

			if(pool.Count > 0)
			{
				tile = pool.Dequeue();
				tile.Quad = positioning;
				tile.TileIndex2D = tileIndex;
			}
			else
			{
				tile = new RawSpriteTile(
					positioning
					,tileIndex
					, false
					, false
				);
			}
			
			return tile;
		}

		public void ReleaseTile(RawSpriteTile tile)
		{
			// Nothing stops the same tile from being queued twice, so two later acquires could
			// return one shared instance.
			pool.Enqueue(tile);
		}
	}
}
