/*
 * Keeps a fixed number of cloud sprites drifting across a rectangular area under a target node.
 * The constructor gets the atlas texture from TexturePool and builds every sprite. Update moves
 * each cloud and sends any cloud that has left spawnBounds back to its entry edge through
 * respawnCloud. Disposal cleans up the sprites and releases the texture by the same atlasPath it
 * was acquired with.
 */
using System;
using elsavex.Util;
using elsavex.Core;
using elsavex.Core.Texture;
using elsavex.HighLevel.GameEngine2D.Sprite;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using TikiTerror.Core;

namespace TikiTerror.Level
{
	public class CloudController : BaseDisposable
	{
		public Node Target { get; private set; }
		/// <summary>
		/// Pool of frames; each respawn picks one of them at random for the cloud.
		/// </summary>
		private SpriteFrameVO[] cloudFrames;
		private SpriteFrame[] cloudSprites;
		/// <summary>
		/// Serves both as the area clouds are placed in and as the region a cloud must overlap to
		/// stay alive.
		/// </summary>
		private Bounds2 spawnBounds;
		private string atlasPath;
		private TextureInfo texture;
		
		public CloudController(Node target, SpriteFrameVO[] cloudFrames, string atlasPath, Bounds2 spawnBounds)
		{
			this.Target = target;
			this.cloudFrames = cloudFrames;
			this.spawnBounds = spawnBounds;
			this.atlasPath = atlasPath;
			this.texture = new TextureInfo(TexturePool.AquireTexture(atlasPath));
			initClouds(atlasPath);
		}
		
		private void initClouds(String atlasPath)
		{
			cloudSprites = new SpriteFrame[GameConstants.CLOUD_COUNT];
			// init clouds
			for(int i = 0; i < cloudSprites.Length; i++)
			{
				SpriteFrame cloud = new SpriteFrame(texture);
				respawnCloud(cloud);
				// Moves the new cloud from the entry edge into the area by a random fraction of
				// the area's width, in the drift direction, so the first clouds start spread out.
				// For example, with a negative X velocity the cloud starts at Max.X and its X ends
				// up between Min.X and Max.X.
				cloud.Position += new Vector2(System.Math.Sign(GameConstants.CLOUD_VELOCITY.X)*(float)RandUtil.Rand.NextDouble()*spawnBounds.Size.X, 0);
				Target.AddChild(cloud);
				cloudSprites[i] = cloud;
			}
		}
		
		public void Update(float dt, float timeFactor)
		{
			for(int i = 0; i < cloudSprites.Length; i++)
			{
				SpriteFrame cloud = cloudSprites[i];
				// Higher indices drift faster: with 4 clouds, cloud 3 moves at CLOUD_VELOCITY plus
				// 0.75 of CLOUD_VELOCITY_DELTA, and the whole step is scaled by timeFactor.
				cloud.Position += (GameConstants.CLOUD_VELOCITY + (float)i/cloudSprites.Length*GameConstants.CLOUD_VELOCITY_DELTA) * timeFactor;
				Bounds2 renderer = (cloud.GetlContentLocalBounds() + cloud.Position);
				if(!spawnBounds.Overlaps(renderer))
				{
					respawnCloud(cloud);
				}
			}
		}
		
		private void respawnCloud(SpriteFrame cloud)
		{
			// The frame is picked first so that the placement below uses the width of the new
			// frame.
			cloud.SetSpriteFrame(cloudFrames[RandUtil.Rand.Next(cloudFrames.Length)]);
			Vector2 cloudPos = cloud.Position;
			// Places the cloud just outside the edge it enters from, so it slides
			// into view instead of appearing inside the bounds.
			cloudPos.X = (GameConstants.CLOUD_VELOCITY.X < 0)? 
				spawnBounds.Max.X : 
				spawnBounds.Min.X - cloud.GetlContentLocalBounds().Size.X;
			cloudPos.Y = spawnBounds.Min.Y + (float)RandUtil.Rand.NextDouble() * spawnBounds.Size.Y;
			cloud.Position = cloudPos;
		}
		
		protected override void disposeManaged()
		{
			texture = null;
			foreach(SpriteFrame sprite in cloudSprites)
			{
				sprite.Cleanup();
			}
			base.disposeManaged();
		}
		
		protected override void disposeUnManaged()
		{
			TexturePool.ReleaseTexture(atlasPath);
			base.disposeUnManaged();
		}
	}
}
