/*
 * Base for animated level pickups. It wraps the animated sprite's Display node, so the
 * level-entity position, angle, origin and collision bounds are read and written straight on that
 * node, and each subclass decides how it reacts to the player. Entities start out batchable.
 * Animation only advances while the node is attached to a parent. Disposal cleans up the sprite
 * before the inherited disposal runs.
 */
using System;
using System.Json;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Core;
using elsavex.Core.Texture;
using elsavex.HighLevel.GameEngine2D;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;
using TikiTerror.Powerup;
using TikiTerror.Level.Collision;
using TikiTerror.Player;
using TikiTerror.Core;


namespace TikiTerror.Level.Entity.Sprite
{
	public abstract class AnimatedLevelEntity : SpriteAnimated, ISpriteLevelEntity
	{
		public abstract void ReactToPlayerCollision (PlayerSprite player);
		
		#region ISpriteLevelEntity Implementation
		public LevelEntityType Type { get; private set; }
		public bool IsEntityCollidable { get; set; }
		public bool IsInMotion { get; private set; }
		
		public SpriteBase Sprite {
			get {
				return Display;
			}
		}
		
		public Vector2 Origin { 
			get { return Display.Origin; }
			set { Display.Origin = value; }
		}
		
		public string AtlasPath { 
			get { return CurrentAnimation.AtlasPath; }
		}
		
		public Vector2 WorldPosition {
			get { return Display.Position; }
			set {  Display.Position = value; }
		}
		public float Angle { 
			get { return Display.Angle; }
			set { Display.Angle = value; }

		}
		public Bounds2 CollisionBounds {
			get {
				// The local content bounds are shifted to the world position; e.g. local
				// (0,0)-(32,32) at position (100,50) gives (100,50)-(132,82). Angle is not
				// applied.
				return Display.GetlContentLocalBounds () + Display.Position;
			}
		}
		#endregion
		
		#region ILevelEntity Implementation
		public bool IsBatchable { get; protected set; }
		#endregion	
		
		
		public AnimatedLevelEntity (LevelEntityType type) 
		{
			IsBatchable = true;
			Type = type;
		}

		protected override void updateAnimation (float dt)
		{
			// A detached sprite keeps its current frame until it is added to a parent again.
			if (Display.Parent == null) return;
			base.updateAnimation (dt);
		}
		

		
		#region IDisposable Implementation
		protected override void disposeManaged ()
		{
			Sprite.Cleanup ();
			base.disposeManaged ();
		}

		#endregion
	}
}
