/*
 * Invincibility pickup that plays Spin from construction and, on player contact, switches to
 * Collect, shifts its position, tints light cyan and plays once.
 */
using System.Json;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;


namespace TikiTerror.Level.Entity.Sprite
{
	public class InvincibilityAnimationVO
	{
		public SpriteAnimationVO Spin;
		public SpriteAnimationVO Collect;
	}
	
	public class InvincibilityLevelEntity : AnimatedLevelEntity
	{
		public InvincibilityAnimationVO Animations { get; private set; }
		
		public InvincibilityLevelEntity (InvincibilityAnimationVO animations) : base (LevelEntityType.InvinciblePowerup)
		{	
			Animations = animations;
			SetAnimation (animations.Spin);
			Play ();
		}
		
		#region AnimatedLevelSprite implementation
		public override void ReactToPlayerCollision (PlayerSprite player)
		{
			SetAnimation (Animations.Collect);
			// The cyan tint below belongs to this sprite alone, so the sprite is taken out of
			// batching.
			IsBatchable = false;
			Vector2 pos = Display.Position;
			// Y drops by half the collect animation's height; e.g. height 64 at Y 200 gives 168.
			pos.Y -= CurrentAnimation.AnimationBounds.Y / 2f;
			Display.Position = pos;
			Sprite.Color = Colors.LightCyan;
			Loop = false;
			Play ();
		}
		#endregion
	}
}
