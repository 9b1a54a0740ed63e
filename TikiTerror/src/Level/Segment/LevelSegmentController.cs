/*
 * Streams level segments along the x axis around the camera and owns the entity instances spawned
 * for them. Segments sit in a queue in left-to-right order; segmentWorldLeft and segmentWorldRight
 * are the world x of the first segment's left edge and the last segment's right edge, and each add
 * or remove moves one of them by the segment width times TILE_SIZE. Each segment's foreground,
 * terrain and background entities are appended to three lists in the same order, so the front
 * segment's entities are always the first ones in each list. Renderers use the coordinate helpers
 * to turn world bounds into tile indices relative to segmentWorldLeft.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Core;
using elsavex.Util;

using TikiTerror.Level.Entity;
using TikiTerror.Core;

using TikiEntity = TikiTerror.Level.Entity;

namespace TikiTerror.Level.Segment
{
public class LevelSegmentController : BaseDisposable
{
/// <summary>
/// Upper bound on random picks made while trying to avoid spawning the same segment twice in a row.
/// </summary>
private const int MAX_RAND_SEGMENT_TRIES = 5;

protected LevelVO levelData;
protected Camera2D camera;

protected LevelSegmentVO lastSpawnedSegment;
protected float segmentWorldLeft;
protected float segmentWorldRight;
public float SegmentWorldLeft { get { return segmentWorldLeft; } }
public float SegmentWorldRight { get { return segmentWorldRight; } }

protected Queue<LevelSegmentVO> activeSegments;
public Queue<LevelSegmentVO> ActiveSegments { get { return activeSegments; } }
protected List<ILevelEntity> activeFgEntityInstances;
public List<ILevelEntity> ActiveFgEntityInstances { get { return activeFgEntityInstances; } }
protected List<ILevelEntity> activeTerrainEntityInstances;
public List<ILevelEntity> ActiveTerrainEntityInstances { get { return activeTerrainEntityInstances; } }
protected List<ILevelEntity> activeBgEntityInstances;
public List<ILevelEntity> ActiveBgEntityInstances { get { return activeBgEntityInstances; } }

public string TilesetName { get { return levelData.StartSegment.TilesetName; } }

public LevelSegmentController (LevelVO levelData, Camera2D camera)
{
	this.levelData = levelData;
	this.camera = camera;

	activeSegments = new Queue<LevelSegmentVO>();
	activeFgEntityInstances = new List<ILevelEntity>();
	activeTerrainEntityInstances = new List<ILevelEntity>();
	activeBgEntityInstances = new List<ILevelEntity>();
	
	Reset();
}

public void Reset()
{
	removeAllSegments();
	initSegmentBounds();
  // The start segment is queued twice, giving two copies side by side.
  addNewSegment(levelData.StartSegment);
  addNewSegment(levelData.StartSegment);
}

public void ClearForwardSegments()
{
	// Keeps every segment whose left edge is left of the camera's right edge and drops the rest,
	// then rebuilds the kept ones so their entities are created afresh. Example with 320px
	// segments from x=0 and a right edge of 500: the segments at 0 and 320 are kept, the one at
	// 640 is dropped.
	float rightEdgeAscreen = camera.CalcBounds().Max.X;
	float backupLeftEdge = segmentWorldLeft;

	Queue<LevelSegmentVO> backupSegments = new Queue<LevelSegmentVO>();

	while(activeSegments.Count > 0)
	{
		// segmentWorldLeft moves forward with each removal, so here it is the left edge of the
		// segment being examined.
		if(segmentWorldLeft < rightEdgeAscreen)
			backupSegments.Enqueue(activeSegments.Peek());
		removeFirstSegment();
	}

	// Restores the original left edge, since the removal loop advanced it past every segment.
	segmentWorldLeft = backupLeftEdge;
	segmentWorldRight = segmentWorldLeft;

	while(backupSegments.Count > 0)
		addNewSegment(backupSegments.Dequeue());
}

public void AddSafeSegment()
{
  addNewSegment(levelData.SafeSegment);
}

public void AddTutorialSegments()
{
  foreach(LevelSegmentVO segment in levelData.TutorialSegments)
    addNewSegment(segment);
}
#region Segment Management

protected void initSegmentBounds()
{
	// Places the first segment's left edge at the camera center minus the x of camera.X().
	segmentWorldLeft = camera.Center.X - camera.X().X;
	segmentWorldRight = segmentWorldLeft;
}

public void Update()
{
	float camScreenW = camera.X().X;

	//add new segments to the right if needed
	float safeZoneRight = camera.Center.X + camScreenW + GameConstants.DATA_BUFFER_FACTOR.X*camScreenW*2;
	while(segmentWorldRight <= safeZoneRight)
		addNewSegment(getNewSegment());

	//remove left segments if needed
	float safeZoneLeft = camera.Center.X - camScreenW - GameConstants.DATA_BUFFER_FACTOR.X*camScreenW*2;
	// Removes the front segment only once its right edge is left of the safe zone.
	while(segmentWorldLeft + (activeSegments.Peek().Size.X*GameConstants.TILE_SIZE) < safeZoneLeft)
		removeFirstSegment();
}

protected void removeAllSegments()
{
	while(activeSegments.Count > 0)
		removeFirstSegment();
}

protected void removeFirstSegment()
{
	LevelSegmentVO frontSegment = activeSegments.Dequeue();
	// Advancing the left edge by the removed width keeps segmentWorldLeft on the new front
	// segment.
	segmentWorldLeft += frontSegment.Size.X * GameConstants.TILE_SIZE;

	removeEntities(activeFgEntityInstances, frontSegment.ForegroundEntities);
	removeEntities(activeTerrainEntityInstances, frontSegment.TerrainEntities);
	removeEntities(activeBgEntityInstances, frontSegment.BackgroundEntities);
}

protected void addNewSegment(LevelSegmentVO segment)
{
	// Entities get the old right edge as their offset, placing them inside the new segment.
	Vector2 segmentOffset = new Vector2(segmentWorldRight, 0);

	activeSegments.Enqueue(segment);
	segmentWorldRight += segment.Size.X * GameConstants.TILE_SIZE;

	addEntities(activeFgEntityInstances, segment.ForegroundEntities, segmentOffset);
	addEntities(activeTerrainEntityInstances, segment.TerrainEntities, segmentOffset);
	addEntities(activeBgEntityInstances, segment.BackgroundEntities, segmentOffset);
}

protected void addEntities(List<ILevelEntity> targetIntanceList, List<LevelEntityVO> targetVoList, Vector2 segmentOffset)
{
	// Grows capacity once up front so the adds below do not reallocate several times.
	targetIntanceList.Capacity = System.Math.Max(targetIntanceList.Capacity, targetIntanceList.Count + targetVoList.Count);
	foreach(LevelEntityVO vo in targetVoList)
	{
    ILevelEntity entity;
    // Entity types the level does not spawn still get a BlankLevelEntity so the list keeps one
    // instance per entry, which removeEntities relies on when it removes by count.
    if(levelData.ShouldSpawnEntity(vo.Type))
  		entity = getLevelEntity(vo, segmentOffset);
    else
      entity = new BlankLevelEntity(vo.Type);
    
		targetIntanceList.Add(entity);
	}
}

protected void removeEntities(List<ILevelEntity> targetIntanceList, List<LevelEntityVO> targetVoList)
{
	for(int i=0; i<targetVoList.Count; i++)
		targetIntanceList[i].Dispose();
	// Removing the first Count instances is correct only because the front segment's entities sit
	// at the start of the list.
	targetIntanceList.RemoveRange(0, targetVoList.Count);
	return;
}

protected LevelSegmentVO getNewSegment()
{
	LevelSegmentVO newSegment = null;

	int segmentTryNum = 0;
	// After five repeats of the last segment the loop ends and the repeat is used anyway.
	while(segmentTryNum++ < MAX_RAND_SEGMENT_TRIES)
	{
		newSegment = levelData.Segments[RandUtil.Rand.Next(levelData.Segments.Count)];
		if(newSegment == lastSpawnedSegment)
			continue;

		break;
	}

	lastSpawnedSegment = newSegment;
	return newSegment;
}

#endregion

#region Entity Management

protected ILevelEntity getLevelEntity(LevelEntityVO vo, Vector2 segmentOffset)
{
	TikiEntity.ILevelEntity entity = LevelEntityFactory.Create(vo, segmentOffset);
	return entity;
}

#endregion

#region Coordinate Conversion Utils

public Bounds2 GetWorldBounds()
{
	// Height is the tallest active segment in tiles, converted to world units.
	float maxHeightInTiles = 0;
	foreach(LevelSegmentVO segment in activeSegments)
	{
		maxHeightInTiles = FMath.Max(maxHeightInTiles, segment.Size.Y);
	}
	Bounds2 worldBounds = new Bounds2(
		new Vector2(segmentWorldLeft, 0),
		new Vector2(segmentWorldRight, maxHeightInTiles*GameConstants.TILE_SIZE)
	);
	return worldBounds;
}

public SegmentBoundsVO WorldBoundsToSegmentBounds(Bounds2 worldBounds)
{
	// Only x is shifted, because segments all start at world y 0.
	Vector2 segmentBoundsMin = worldBounds.Min - new Vector2(segmentWorldLeft, 0);
	SegmentBoundsVO segmentBounds = new SegmentBoundsVO(
		segmentBoundsMin,
		segmentBoundsMin + worldBounds.Size
	);
	return segmentBounds;
}

public void ForEachTerrainIndexOverlappingWorldBounds(SegmentBoundsVO segmentBounds, Action<Vector2i> action)
{
	// Maximum indices are exclusive, so both loops stop one short of IndexMax.
	for(int x=segmentBounds.IndexMin.X; x<segmentBounds.IndexMax.X; x++)
	{
		for(int y=segmentBounds.IndexMin.Y; y<segmentBounds.IndexMax.Y; y++)
		{
			action(new Vector2i(x, y));
		}
	}
}

public List<Vector2i> GetTerrainIndiciesOverlappingWorldBounds(SegmentBoundsVO segmentBounds)
{
	// Returns null, not an empty list, when the bounds cover no indices.
	List<Vector2i> indicies = null;
	ForEachTerrainIndexOverlappingWorldBounds(segmentBounds, delegate(Vector2i index) {
		if(indicies == null)
		{
			indicies = new List<Vector2i>();
		}
		indicies.Add(index);
	});
	return indicies;
}

public bool TryGetTileIndexForSegmentPos(Vector2i pos, out Vector2i tileIndex)
{
	// Negative rows are clamped to row 0 rather than rejected.
	if(pos.Y < 0)
		pos.Y = 0;
		
	// Walks segments left to right, subtracting each width until x falls inside one. Example with
	// widths 10 and 8: x 13 is past the first, so x becomes 3 in the second.
	foreach(LevelSegmentVO segment in activeSegments)
	{
		if(pos.X < segment.Size.X)
		{
			if(!segment.TerrainTileLookup.ContainsKey(pos))
				break;
			tileIndex = segment.TerrainTileLookup[pos];
			return true;
		}
		pos.X -= (int) segment.Size.X;
	}
	tileIndex = LevelSegmentVO.BLANK_TILE_INDEX;
	return false;
}

#endregion
public override void Dispose()
{
	// Disposes every remaining entity instance before the base disposal runs.
	removeAllSegments();
	base.Dispose();
}

#region Base Methods

protected override void disposeManaged()
{
	// Only the reference is dropped here; the camera is not disposed.
	camera = null;
	base.disposeManaged();
}

protected override void disposeUnManaged()
{
	base.disposeUnManaged();
}

#endregion
}
}
