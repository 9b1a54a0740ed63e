using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Level.Collision;
using TikiTerror.Level.Entity;
using TikiTerror.Level.Entity.Sprite;
using elsavex.Core;
using elsavex.Core.Texture;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.Util;
using TikiTerror.Camera;
using TikiTerror.Core;

namespace TikiTerror.Volcano
{
	/// <summary>
	/// VolcanoSprite represents the volcano graphics in the game world for
	/// the host Game instance. This is the visual representation of the volcano
	/// responding to actions in the related logic class.
	/// </summary>
	/// 
	public class VolcanoSprite : BaseDisposable
	{
        /// <summary>
        /// Kept so the same texture can be released to the pool on dispose.
        /// </summary>
        string texturePath;
		LevelEntityRenderer entityRenderer;
		LevelEntityVO rockEntityData;
		VolcanoRockLevelEntity[] launchingRocks;
		LevelCollisionManager collisionManager;
		GameCameraController camController;


		/// <summary>
		/// The source image for the volcano.
		/// </summary>
		public SpriteFrame Display { get; private set; }
		
		
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="atlas">The sprite atlas packed with a spritesheet</param>
		/// <param name="frameName">The name of the frame when packing the spritesheet to an atlas xml</param>
		public VolcanoSprite(SpriteAtlasVO atlas, string frameName, LevelEntityRenderer entityRenderer, LevelCollisionManager collisionManager, GameCameraController camController)
		{
			this.entityRenderer = entityRenderer;
			this.collisionManager = collisionManager;
			this.camController = camController;
			
            texturePath = atlas.AtlasPath;
			Display = new SpriteFrame(new TextureInfo(TexturePool.AquireTexture(texturePath)));
			
            Display.SetSpriteFrame(atlas.GetFrameFor(frameName));

			// rock entities are created by the volcano when launching 
			rockEntityData = new LevelEntityVO()
			                 	{
			                 		Position = new Vector2(0, 100),
			                 		Angle = 0,
			                 		Type = LevelEntityType.VolcanoRock,
			                 	};
			// hook up the event from the model
			TikiState.Instance.Dispatcher.OnVolcanoRocksTriggered += handleVolcanoRocksTriggeredEvent;
		} // VolcanoSprite()

		private void handleVolcanoRocksTriggeredEvent(object sender, EventArgs e)
		{
			// Don't launch rocks if we already are
			if (launchingRocks == null)
			{
				launchRocks();
			}
		} // handleVolcanoRocksTriggeredEvent()

		private void launchRocks()
		{
			// Shake it up, shake it up
			camController.Shake(1.0f);

			// The camera's Y axis vector, not the screen bottom itself; its Y part is used as the
			// vertical end point of the launch.
			float visibleScreenBottom = camController.Camera.Y().Y;
			double DEFAULT_SPAWN_WIDTH = Display.CalcSizeInPixels().X*0.25;
			float duration = 1.5f;

			// Create the rocks relative to the volcano
			launchingRocks = new VolcanoRockLevelEntity[GameConstants.VOLCANO_ROCK_COUNT];
			// Measured from the first rock only and reused for all three, so the rocks are assumed
			// to share a height.
			float volcanoHeight = 0;
			for (int i = 0; i < GameConstants.VOLCANO_ROCK_COUNT; i++)
			{
				var rock = (VolcanoRockLevelEntity)LevelEntityFactory.Create(rockEntityData, Vector2.Zero);
				if (i == 0)
				{
					volcanoHeight = rock.Display.GetlContentLocalBounds().Size.Y;
				}
				rock.Display.Position = new Vector2(0, volcanoHeight);
				rock.StartSpin();
				// The negative Y scale flips the rock vertically while it sits in the volcano.
				rock.Display.Scale = new Vector2(0.5f, -0.5f); // Adjusting rock to blend into lava
				Display.AddChild(rock.Display, 999); // in front
				
				
				// animate and clean them up
				Vector2 rockDest = new Vector2(randomFloatBetween(-DEFAULT_SPAWN_WIDTH, DEFAULT_SPAWN_WIDTH), visibleScreenBottom + volcanoHeight);
				rock.Display.RunAction(new MoveTo(rockDest, duration));
				
				launchingRocks[i] = rock;
			}
			
			// The interval equals the move duration, so the hand-off fires when the launch
			// animation ends; the callback unschedules itself to run once.
			Display.ScheduleInterval(onLaunchRocksComplete, duration, 0);
		} // launchRocks()

		private void onLaunchRocksComplete(float dt)
		{
			// kill the scheduled interval
			Display.Unschedule(onLaunchRocksComplete);

			// get the rocks out of here and into the world
			sendLaunchingRocksToWorld();
		} // onLaunchRocksComplete()

		private void sendLaunchingRocksToWorld()
		{
			var worldBounds = camController.Camera.CalcBounds();
			var worldSize = worldBounds.Size;
			// Each rock is detached from the volcano and rescaled before being given a world
			// position, since its position was relative to the volcano until now.
			foreach (var rock in launchingRocks)
			{
				// reset the sprite to be placed correctly in world
				Display.RemoveChild(rock.Display, false);
				rock.Display.Scale = Vector2.One;

				// get the rocks flames ready
				rock.Display.CalcSizeInPixels(); // ensure the rock has been updated

				// send the rocks in from beyond the upper right of the view
				rock.Display.Position = new Vector2(
					worldBounds.Max.X + worldSize.X * 0.5f + randomFloatBetween(0, worldSize.X),
					worldBounds.Max.Y + randomFloatBetween(-400, -300));

				// Rocks target will be a move along the left edge of the screen
				// but just outside to give it enough time to bounce an adjust the
				// entity's own move action is used instead.
				var target = rock.Display.Position - new Vector2(worldSize.X * 1.0f, worldSize.Y);

				// send out the rock to the world
				collisionManager.PersistentCollidables.Add(rock);
				entityRenderer.AddIndependentEntity(rock);
				rock.OnDispose += handleOnRockCleanupEvent;
				rock.FallToGround(target);
			}

			// kill the reference
			launchingRocks = null;
		}

		/// <summary>
		/// Unhooks itself first so the handler holds no reference to the disposed rock.
		/// </summary>
		private void handleOnRockCleanupEvent(object sender, EventArgs e)
		{
			var rock = (VolcanoRockLevelEntity)sender;
			// unhook the listener
			rock.OnDispose -= handleOnRockCleanupEvent;
			// perform the cleanup
			collisionManager.PersistentCollidables.Remove(rock);
			entityRenderer.RemoveIndependentEntity(rock);
		} // handleOnRockCleanupEvent()

		/// <summary>
		/// Returns a value in [min, max); with min equal to max it always returns min.
		/// </summary>
		private float randomFloatBetween(double min, double max)
		{
			var range = max - min;
			return (float)(RandUtil.Rand.NextDouble() * range + min);
		} // randomFloatBetween()


		#region Object cleanup

		/// <summary>
		/// Callback for when this instance is disposed
		/// </summary>
		protected override void disposeManaged()
		{
			// Unsubscribe so the global dispatcher stops holding this sprite after dispose.
			TikiState.Instance.Dispatcher.OnVolcanoRocksTriggered -= handleVolcanoRocksTriggeredEvent;
			
			base.disposeManaged();
		} // disposeManaged()

		/// <summary>
		/// Callback for when we clean up unmanaged resources
		/// </summary>
		protected override void disposeUnManaged()
		{
            TexturePool.ReleaseTexture(texturePath);
            base.disposeUnManaged();
		} // disposeUnManaged()

		#endregion
	}
}
