/*
 * Static single-frame level entity. It takes its atlas texture from TexturePool by path, builds a
 * SpriteFrame showing the given frame, and serves the level-entity contract from that node.
 * Branch, vine trap, lava pit and spike pit types get an endless red pulse and are not batched.
 * Disposal cleans up the sprite. The unmanaged step removes the node from its parent, clears its
 * texture and then returns the texture to the pool by the same path.
 */
using System;
using System.Json;
using Sce.PlayStation.HighLevel.GameEngine2D;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.Core;
using elsavex.Core.Texture;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using TikiTerror.Level.Collision;
using TikiTerror.Player;
using TikiTerror.Powerup;

namespace TikiTerror.Level.Entity.Sprite
{
	public class SimpleLevelEntity : BaseDisposable, ISpriteLevelEntity
	{
		public SpriteFrame Display { get; protected set; }
		
		#region ISpriteLevelEntity implementation
		public SpriteBase Sprite {
			get {
				return Display;
			}
		}
		
		public LevelEntityType Type { get; protected set; }
		public bool IsEntityCollidable { get ; set; }
		/// <summary>
		/// This key is used both to acquire the texture and to release it on disposal, so it must
		/// not change in between.
		/// </summary>
		public string AtlasPath { get; protected set; }
		public bool IsInMotion { get; protected set; }
		
		public Vector2 WorldPosition { 
			get { return Display.Position; }
			set {  Display.Position = value; }
		}
		
		public float Angle { 
			get { return Display.Angle; }
			set { Display.Angle = value; }
			
		}
		#endregion
		
		#region ILevelCollidable implementation
		public virtual Bounds2 CollisionBounds {
			get {
				return Display.GetlContentLocalBounds () + Display.Position;
			}
		}
		#endregion
		
		#region ILevelEntity
		
		public Vector2 Origin { 
			get { return Display.Origin; }
			set { Display.Origin = value; }
		}
		
		public bool IsBatchable { get; protected set; }
		#endregion
		
		public SimpleLevelEntity (LevelEntityType type, string atlasPath, SpriteFrameVO frame)
		{
			AtlasPath = atlasPath;
			// This acquisition is paired with the ReleaseTexture call in disposeUnManaged.
			var textureInfo = new TextureInfo (TexturePool.AquireTexture (atlasPath));
			Display = new SpriteFrame (textureInfo);
			Display.SetSpriteFrame (frame);
			
			Type = type;
			
			IsBatchable = true;

			switch (type) {
			case LevelEntityType.Branch:
			case LevelEntityType.VineTrap:
			case LevelEntityType.LavaPit:
			case LevelEntityType.SpikePit:
				startRedTinting ();
				break;
			}
		}

		void startRedTinting ()
		{
			IsBatchable = false;
			Sequence seq = new Sequence();
			// One cycle tints to (1, 0.25, 0.25) over 0.5 s and back to white over 0.5 s, so the
			// pulse repeats every second until the node's actions stop.
			seq.Add(new TintTo(new Vector4(1f, 0.25f, 0.25f, 1f), 0.5f));
			seq.Add(new TintTo(new Vector4(1f, 1f, 1f, 1f), 0.5f));
			Display.RunAction(new RepeatForever()
			                  {
				InnerAction = seq
			});
		}
		
		#region ISpriteLevelEntity implementation
		/// <summary>
		/// Static entities have no reaction to contact.
		/// </summary>
		public void ReactToPlayerCollision (PlayerSprite player)
		{
		}
		#endregion

		
		#region IDisposable implementation		
		protected override void disposeManaged ()
		{
			Sprite.Cleanup ();
			base.disposeManaged ();
		}
		
		protected override void disposeUnManaged ()
		{
			// because level entities are created as a result of parsing level data, they are not managed by a level entity manager	
			if (Display.Parent != null) Display.Parent.RemoveChild (Display, true);
			// The sprite drops its texture reference before the pool's reference is released
			// below.
			Display.TextureInfo = null;
			
			// release texture at the end of the internal chain...
			TexturePool.ReleaseTexture (AtlasPath);
			
			base.disposeUnManaged ();
		}
		#endregion

	}
}
