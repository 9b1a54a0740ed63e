using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Util;
using TikiTerror.Core;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Segment;

namespace TikiTerror.Level.Collision
{
	/// <summary>
	/// Detects terrain collisions by scanning each 64px terrain tile as an 8x8 grid of 8px
	/// collision cells, and reports hits to an ICollisionHandler.
	/// </summary>
	public class LevelCollisionManager
	{
		private LevelSegmentController segmentController;
		private TilesetDataVO tilesetData;
		
		// Level entities that are not added to the segment controller for various reasons
		public List<ILevelCollidable> PersistentCollidables { get; private set; }
		
		public LevelCollisionManager(LevelSegmentController segmentController)
		{
			this.segmentController = segmentController;
			string tileDataPath = Config.AssetMappingLookup.GetTilesetDescriptorByName(segmentController.TilesetName).TileDataPath;
			tilesetData = Tile.TilesetDataParser.ParseTilesetData(XDocument.Load(tileDataPath));
			
			PersistentCollidables = new List<ILevelCollidable>();
		}

		#region Public Methods
		
		// Generic collision handling based on a bounding box and a velocity vector
		// Returns the new velocity vector
		public Vector2 HandleTerrainCollisionsBetween(Bounds2 localBounds, Vector2 start, Vector2 targetEnd, ICollisionHandler handler)
		{
			// Downward travel as a positive number, e.g. falling from Y=100 to Y=80 gives 20;
			// rising or level movement gives 0.
			var currDeltaY = System.Math.Min(0, targetEnd.Y - start.Y) * -1.0f;
			// Raises up to this total count as climbing a slope; more counts as a wall. E.g. X
			// moving 10 gives ceil(17.5 to 8) = 24, plus the fall distance.
			var maxIteritiveDeltaY = MathUtil.CeilToNearest((targetEnd.X - start.X) * GameConstants.MAX_RAMP_SLOPE, GameConstants.COLLISION_CELL_SIZE) + currDeltaY;
			float totalHeightWall = 0.0f;
			bool collidedOnKillTile = false;
			Vector2i killTileIndex = LevelSegmentVO.BLANK_TILE_INDEX;
			bool collidedOnTunnelTile = false;

			// Verify if the potential new position is valid
			bool canMoveTo;
			// Each pass pushes the bounds up by the deepest overlap, then rechecks, since the
			// raised bounds may now overlap cells above.
			do
			{
				canMoveTo = true;
				float yRaise = 0.0f;

				var endSegBounds = segmentController.WorldBoundsToSegmentBounds(localBounds + targetEnd);

				// If the y is negative, player fell into the pit
				if (endSegBounds.IndexMin.Y < 0)
				{
					// No ground reaction or wall check runs in this case; the returned target
					// still sits below the world.
					handler.HitWorldBottom(LevelSegmentVO.BLANK_TILE_INDEX, this);
					break;
				}

				// Iterate through the row major and bottom up tiles that potentially intersect the bounds
				for (int x = endSegBounds.IndexMin.X; x <= endSegBounds.IndexMax.X; x++)
					for (int y = endSegBounds.IndexMin.Y; y <= endSegBounds.IndexMax.Y; y++)
					{
						Vector2i tileIndex;
						var segmentPos = new Vector2i(x, y);
						if (segmentController.TryGetTileIndexForSegmentPos(segmentPos, out tileIndex))
						{
							var terrainTilePxLoc = segmentPos.Vector2() * GameConstants.TERRAIN_TILE_SIZE;

							// Scan the rows from bottom up and stop on either the first found or the one above the Player
							scanCollisionCellRows(tileIndex, (colX, colY) =>
							{
								// colY + 1 takes the top edge of the cell, which is the surface
								// the runner stands on.
								var tileCollisionWorldPos = new Vector2(colX, colY + 1) * GameConstants.COLLISION_CELL_SIZE + terrainTilePxLoc;

								// True only when the cell's top-left point lies inside the bounds,
								// that is, when clamping it to the bounds leaves it unchanged.
								if (tileCollisionWorldPos == tileCollisionWorldPos.Max(endSegBounds.PixelMin).Min(endSegBounds.PixelMax))
								{
									if (IsKillTile(tileIndex)) 
									{
										collidedOnKillTile = true;
										killTileIndex = tileIndex;
									}
									if (IsTunnelTile(tileIndex))
									{
										collidedOnTunnelTile = true;
									}
									var yDifference = tileCollisionWorldPos.Y - endSegBounds.PixelMin.Y;

									yRaise = System.Math.Max(yRaise, yDifference);

									// Stops the scan of this tile at the first overlapping cell,
									// bottom row first.
									return false;
								}
								return true;
							});
						}
					}

				// If there is a collision, move the player up until success 
				if (yRaise > 0.0f)
				{
					targetEnd.Y += yRaise;
					canMoveTo = false;
					// A kill tile counts only if the last, settled pass still overlaps it; any
					// raise means the runner was lifted off it.
					collidedOnKillTile = false;
					totalHeightWall += yRaise;
				}
			} while (!canMoveTo);

			// Determine the type of slope the player is going up against
			if (totalHeightWall > maxIteritiveDeltaY)
			{
				// Only the rise above the fall distance counts as wall, so a runner who falls into
				// a wall face is measured from where it started.
				var wallHeight = totalHeightWall - currDeltaY;
				bool willWallKillPlayer = handler.HitWall(wallHeight, collidedOnTunnelTile);
				if (!willWallKillPlayer)
				{
					// Undoes the raise so the runner stays against the wall rather than popping on
					// top.
					targetEnd.Y -= wallHeight;
				}
			}
			else if (totalHeightWall > 0.0f)
			{
				handler.HitGround();
			}

			if (collidedOnKillTile)
			{
				handler.HitWorldBottom(killTileIndex, this);
			}

			return targetEnd;
		}

		// Collision handling for other LevelCollidables
		public void HandleLevelCollidableCollisionsBetween(ILevelCollidable target, ICollisionHandler handler)
		{
			// An entity may overlap both lists; the handler then sees it once for each list.
			foreach (var entity in segmentController.ActiveTerrainEntityInstances)
			{
				if (entity != target && entity.IsEntityCollidable)
				{
					Bounds2 targetBounds = target.CollisionBounds;
					if (targetBounds.Overlaps(entity.CollisionBounds))
					{
						// Player hit an entity in the level
						handler.HitLevelCollidable(entity);
					}
				}
			}

			foreach (var collidable in PersistentCollidables)
			{
				if (collidable != target && collidable.IsEntityCollidable)
				{
					if (target.CollisionBounds.Overlaps(collidable.CollisionBounds))
					{
						// Player hit an entity in the level
						handler.HitLevelCollidable(collidable);
					}
				}
			}
		}

		// Used to find the nearest wall or ceiling the player is about to collide with
		public bool GetDeltaYToCeiling(Bounds2 worldBounds, float maxDeltaY, out float deltaY)
		{
			// Shrinks the bounds to a sliver at the top edge so only cells at or above the head
			// are tested.
			worldBounds.Min.Y = worldBounds.Max.Y - float.Epsilon;
			var segBounds = segmentController.WorldBoundsToSegmentBounds(worldBounds);

			float localDeltaY = deltaY = float.MaxValue;

			// Scans rows upward up to and including the height of the oldest active segment,
			// stopping once a row starts more than maxDeltaY above the head.
			for (int SegYMax = (int)segmentController.ActiveSegments.Peek().Size.Y, segY = segBounds.IndexMin.Y; segY <= SegYMax; segY++)
			{
				if (segY * GameConstants.TERRAIN_TILE_SIZE - segBounds.PixelMax.Y > maxDeltaY)
				{
					break;
				}

				for (int segX = segBounds.IndexMin.X; segX <= segBounds.IndexMax.X; segX++)
				{
					var segmentPos = new Vector2i(segX, segY);
					Vector2i tileIndex;

					if (segmentController.TryGetTileIndexForSegmentPos(segmentPos, out tileIndex) && !IsKillTile(tileIndex))
					{
						var terrainTilePxLoc = segmentPos.Vector2() * GameConstants.TERRAIN_TILE_SIZE;
						scanCollisionCellRows(tileIndex, (colX, colY) =>
						{
							var tileCollisionWorldPos = new Vector2(colX, colY) * GameConstants.COLLISION_CELL_SIZE + terrainTilePxLoc;

							// Check to see if a cell is a ceiling and directly horizontal
							if (tileCollisionWorldPos.Y >= segBounds.PixelMax.Y)
							{
								if (tileCollisionWorldPos.X >= segBounds.PixelMin.X && tileCollisionWorldPos.X <= segBounds.PixelMax.X)
								{
									float diffY = tileCollisionWorldPos.Y - segBounds.PixelMax.Y;
									localDeltaY = FMath.Min(diffY, localDeltaY);
								}
								// Keeps scanning this tile while cells sit at or above the head;
								// the first cell below the head ends the tile scan.
								return true;
							}
							return false;
						});
					}
				}
				// Returns after the first row that holds a ceiling cell, so tiles higher up are
				// never tested. Returns false with deltaY at float.MaxValue if none is found.
				if (localDeltaY < float.MaxValue)
				{
					// Found the first and lowest Y out of the tiles found
					deltaY = localDeltaY;
					return true;
				}
			}
			return false;
		}
		
		// Used to find nearest distance the player is from the ground 
		public bool GetDeltaYToGround(Bounds2 worldBounds, float maxDeltaY, out float deltaY)
		{
			// Shrinks the bounds to a sliver at the feet so only cells under the runner's
			// horizontal span are measured.
			worldBounds.Max.Y = worldBounds.Min.Y + float.Epsilon;
			var segBounds = segmentController.WorldBoundsToSegmentBounds(worldBounds);

			float localDeltaY = deltaY = float.MinValue;

			// maxDeltaY is expected to be negative here, a distance below the feet; the row scan
			// stops once a row's top lies below it.
			for (int segY = segBounds.IndexMin.Y; segY >= 0; segY--)
			{
				if ((segY + 1) * GameConstants.TERRAIN_TILE_SIZE - segBounds.PixelMin.Y < maxDeltaY)
				{
					break;
				}
				for (int segX = segBounds.IndexMin.X; segX <= segBounds.IndexMax.X; segX++)
				{
					var segmentPos = new Vector2i(segX, segY);
					Vector2i tileIndex;

					if (segmentController.TryGetTileIndexForSegmentPos(segmentPos, out tileIndex) && !IsKillTile(tileIndex))
					{
						var terrainTilePxLoc = segmentPos.Vector2() * GameConstants.TERRAIN_TILE_SIZE;

						scanCollisionCellRows(tileIndex, (colX, colY) =>
						{
							var tileCollisionWorldPos = new Vector2(colX, colY + 1) * GameConstants.COLLISION_CELL_SIZE + terrainTilePxLoc;

							// Check to see if a cell is a floor and directly horizontal
							if (tileCollisionWorldPos.X >= segBounds.PixelMin.X && tileCollisionWorldPos.X <= segBounds.PixelMax.X)
							{
								float diffY = tileCollisionWorldPos.Y - segBounds.PixelMin.Y;
								// Keeps the value closest to zero, so a surface slightly above the
								// feet (positive) can win over one slightly below (negative).
								localDeltaY = System.Math.Abs(diffY) < System.Math.Abs(localDeltaY) ? diffY : localDeltaY;
								return false;
							}
							return true;
						});
					}
				}
				// Returns after the first row, from the top, that holds a floor cell. Returns
				// false with deltaY at float.MinValue if none is found.
				if (localDeltaY > float.MinValue)
				{
					// Found the first and highest Y out of the tiles found
					deltaY = localDeltaY;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Slope is the span of the bounds as X and the height difference of the ground under its
		/// two 8px edges as Y. E.g. a 48px wide box with ground 4px lower on the right gives (48,
		/// -4).
		/// </summary>
		public bool GetTerrainSlope(Bounds2 worldBounds, float searchDistance, out Vector2 slope)
		{
			if (searchDistance > 0.0f) 
			{// negate the searchDistance to search below
				searchDistance = -searchDistance;
			} 
			// Define the left and right edges of the terrain

			Bounds2 worldBoundsL = worldBounds;
			worldBoundsL.Max.X = worldBoundsL.Min.X + 8f;// create small window to search to the left
			Bounds2 worldBoundsR = worldBounds;
			worldBoundsR.Min.X = worldBoundsR.Max.X - 8f; // create small window to search to the right

			// Get the slope from both left and right; if either fails to find ground, no slope is found
			float yLeft, yRight;
			yLeft = yRight = 0;
			// Short-circuit: if the left side finds no ground, the right side is not probed and
			// yRight stays 0.
			bool found =  GetDeltaYToGround(worldBoundsL, searchDistance, out yLeft) && GetDeltaYToGround(worldBoundsR, searchDistance, out yRight);

			if (found)
			{
				slope = new Vector2(worldBoundsR.Max.X - worldBoundsL.Min.X, yRight - yLeft);
			}
			else
			{
				slope = Vector2.Zero;
			}
			return found;
				
		}

		
		#endregion Public Methods

		#region Data Checking Methods

		private void scanCollisionCellRows(Vector2i tileIndex, Func<int, int, bool> onCollisionFound)
		{
			// Starts at the highest row index (cellY 7) and works down to 0, testing each of the 8
			// cells in that row.
			for (int cellY = GameConstants.CELLS_IN_TILE - 1; cellY >= 0; cellY--)
			{
				for (int cellX = 0; cellX < GameConstants.CELLS_IN_TILE; cellX++)
				{
					// Index order is tileset X, tileset Y, cell column, cell row; the callback
					// returns false to stop scanning this tile.
					if (tilesetData.CollisionData[tileIndex.X, tileIndex.Y, cellX, cellY] && !onCollisionFound(cellX, cellY))
					{
						return;
					}
				}
			}
		}

		public bool IsKillTile(Vector2i tileIndex)
        {
            // The blank tile has no entry in the tile flag tables, so it is treated as having no
            // flags.
            if (tileIndex != LevelSegmentVO.BLANK_TILE_INDEX)
                return tilesetData.KillTiles[tileIndex.X, tileIndex.Y];
            else
                return false;
        }

        public bool IsTunnelTile(Vector2i tileIndex)
        {
            if (tileIndex != LevelSegmentVO.BLANK_TILE_INDEX)
                return tilesetData.TunnelTiles[tileIndex.X, tileIndex.Y];
            else
                return false;
        }

        public bool IsLavaPitTile(Vector2i tileIndex)
        {
            if (tileIndex != LevelSegmentVO.BLANK_TILE_INDEX)
                return tilesetData.LavaPitTiles[tileIndex.X, tileIndex.Y];
            else
                return false;
        }

        public bool IsSpikePitTile(Vector2i tileIndex)
        {
            if (tileIndex != LevelSegmentVO.BLANK_TILE_INDEX)
                return tilesetData.SpikePitTiles[tileIndex.X, tileIndex.Y];
            else
                return false;
        }

		#endregion Data Checking Methods
	}
}
