/*
 * Draws the level entities visible through the camera under one display node, rebuilding that
 * node's children on every Update. Sprites of batchable entities go into one SpriteList per atlas
 * path, whose texture comes from TexturePool and is released when that list empties or on dispose.
 * Segment entities come from a list held elsewhere and are only placed here. Independent entities
 * belong to this renderer, and any that are both off-screen and not in motion are disposed and
 * dropped. When the node's VertexZ is positive, each placed entity is shifted along x by the
 * camera's movement since the last Update.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.Core.Texture;
using TikiTerror.Camera;
using TikiTerror.Level.Base;
using TikiTerror.Level.Entity.Sprite;
using TikiTerror.Level.Segment;
using TikiTerror.Level.Collision;

namespace TikiTerror.Level.Entity
{
	public class LevelEntityRenderer : BaseLevelRenderer<Node>
	{
		private Vector4 color;
		public Vector4 Color
		{
			get { return color; }
			// Setting Color recolors every existing batch; batches created later copy it in
			// getBatchList.
			set 
			{
				color = value;
				foreach(SpriteList batch in entityBatches.Values)
				{
					batch.Color = color;
				}
			}
		}
		
		private Dictionary<string, SpriteList> entityBatches;
		/// <summary>
		/// Scratch lists reused each frame so removals happen after enumeration rather than during
		/// it.
		/// </summary>
		private List<ILevelEntity> tmpEntityCullListList = new List<ILevelEntity>();
		private List<string> tmpSpriteListCullList = new List<string>();
		private LevelSegmentController segmentController;
		private List<ILevelEntity> sourceSegmentEntityList;
		private List<ILevelEntity> independentEntities;
		private Bounds2 lastRenderBounds;
		/// <summary>
		/// Change in the render bounds' left edge since the previous Update, in display-local
		/// units.
		/// </summary>
		private float distXThiStep;
		
		public LevelEntityRenderer(LevelSegmentController segmentController, List<ILevelEntity> sourceSegmentEntityList, ParallaxCamera2D camera)
			:base(camera, createDisplay())
		{
			this.segmentController = segmentController;
			this.sourceSegmentEntityList = sourceSegmentEntityList;
			this.entityBatches = new Dictionary<string, SpriteList>();
			this.color = Vector4.One;
			this.independentEntities = new List<ILevelEntity>();
			// Seeds the previous bounds so the first Update measures only the camera's movement
			// since construction.
			this.lastRenderBounds = getLocalRenderBounds ();
		}
		
		private static Node createDisplay()
		{
			return new Node();
		}
		
		public void AddIndependentEntity(ILevelEntity entity)
		{
			independentEntities.Add (entity);
		}
		
		public void RemoveIndependentEntity(ILevelEntity entity)
		{
			independentEntities.Remove (entity);
		}
		
		public override void Update()
		{
			Bounds2 renderBounds = getLocalRenderBounds();
			distXThiStep = renderBounds.Min.X - lastRenderBounds.Min.X; 
			
			// All children are detached and every batch is emptied and re-added, so only the
			// entities placed below are drawn this frame.
			Display.RemoveAllChildren (false);
			foreach(SpriteList batch in entityBatches.Values)
			{
				batch.RemoveAllChildren(false);
				Display.AddChild (batch);
			}
			
			placeSegmentEntities(ref renderBounds);
			placeAndCullIndependentEntities(ref renderBounds);
			// Runs after placement, so a batch that received no sprite this frame is removed and
			// its texture released.
			cullSpriteLists ();
			lastRenderBounds = renderBounds;
		}
		
		private void placeSegmentEntities(ref Bounds2 renderBounds)
		{
			foreach (ILevelEntity entity in sourceSegmentEntityList)
			{
				if (entity is ISpriteLevelEntity && renderBounds.Overlaps(entity.CollisionBounds))
				{
					placeEntity((ISpriteLevelEntity)entity);
				}
			}
		}

		private void placeAndCullIndependentEntities(ref Bounds2 renderBounds)
		{
			tmpEntityCullListList.Clear();
			foreach (ILevelEntity entity in independentEntities)
			{
				if (!renderBounds.Overlaps(entity.CollisionBounds))
				{
					// Off-screen entities that are still in motion are kept but not drawn this
					// frame.
					if (!entity.IsInMotion)
					{
						tmpEntityCullListList.Add(entity);
					}
				}
				else if (entity is ISpriteLevelEntity)
				{
					placeEntity((ISpriteLevelEntity)entity);
				}
			}
			foreach(ILevelEntity cullEntity in tmpEntityCullListList)
			{
				cullEntity.Dispose();
				independentEntities.Remove(cullEntity);
			}
		}
		
		private void cullSpriteLists()
		{
			tmpSpriteListCullList.Clear();
			foreach(KeyValuePair<string, SpriteList> spriteListPair in entityBatches)
			{
				if (spriteListPair.Value.Children.Count == 0)
				{
					Display.RemoveChild(spriteListPair.Value, true);
					tmpSpriteListCullList.Add(spriteListPair.Key);
				}
			}
			foreach(string spriteListKey in tmpSpriteListCullList)
			{
				destroySpriteList (spriteListKey);
			}
		}
		
		private void placeEntity(ISpriteLevelEntity entity)
		{
			applyStepParallax(entity);
			if (entity.IsBatchable)
			{
				SpriteList batchList = getBatchList(entity.AtlasPath);
				batchList.AddChild (entity.Sprite);
			}
			else
			{
				Display.AddChild (entity.Sprite);
			}
		}
		
		private void applyStepParallax(ISpriteLevelEntity entity)
		{
			if (Display.VertexZ > 0)
			{
				Vector2 position = entity.WorldPosition;
				// e.g. VertexZ 0.5 with a 10-unit step of the render bounds moves the entity 5
				// units along x.
				position.X += (Display.VertexZ * distXThiStep);
				entity.WorldPosition = position;
			}
		}
		
		private SpriteList getBatchList(string atlasPath)
		{
			SpriteList batchList;
			if (entityBatches.ContainsKey(atlasPath))
			{
				batchList = entityBatches[atlasPath];
			}
			else
			{
				// The first entity with a new atlas path acquires that texture from the pool;
				// destroySpriteList releases it again.
				batchList = new SpriteList(new TextureInfo(TexturePool.AquireTexture(atlasPath)));
				batchList.Color = Color;
				entityBatches.Add (atlasPath, batchList);
				Display.AddChild (batchList);
			}
			return batchList;
		}
		
		private void destroySpriteList(string path)
		{
			TexturePool.ReleaseTexture (path);
			entityBatches.Remove (path);
		}
		
		protected override void disposeUnManaged()
		{
			//copy safety, dispose mutates the list, we only dispose independents
			//segment entities are disposed in the level controller holding this collection
			List<ILevelEntity> safeCopyEntityList = new List<ILevelEntity>(independentEntities);
			foreach (ILevelEntity entity in safeCopyEntityList)
			{
				entity.Dispose ();
			}
			independentEntities = null;
			// Releases the pool texture of every batch still present, matching each AquireTexture
			// in getBatchList.
			foreach (string texturePoolPath in entityBatches.Keys)
			{
				TexturePool.ReleaseTexture (texturePoolPath);
			}
			
			base.disposeUnManaged ();
		}
	}
}
