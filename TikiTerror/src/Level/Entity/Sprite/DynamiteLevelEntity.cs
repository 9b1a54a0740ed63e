/*
 * A dynamite pickup starts its spin animation when built and switches to its collect animation
 * once the player touches it.
 */
using Sce.PlayStation.Core;
using TikiTerror.Powerup;
using elsavex.Util;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;

namespace TikiTerror.Level.Entity.Sprite
{
	public class DynamiteLevelEntity : AnimatedLevelEntity
	{
		public DynamiteAnimationVO Animations { get; private set; }

		public DynamiteLevelEntity (DynamiteAnimationVO animations) : base(LevelEntityType.DynamitePowerup)
		{
			Animations = animations;
			SetAnimation (animations.Spin);
			Play ();
		}

		public override void ReactToPlayerCollision (PlayerSprite player)
		{
			SetAnimation (Animations.Collect);
			// Loop is cleared before Play so the collect animation runs once.
			Loop = false;
			Play ();
		}
	}

	public class DynamiteAnimationVO
	{
		/// <summary>
		/// Both fields start null, and the entity's constructor needs Spin set.
		/// </summary>
		public SpriteAnimationVO Spin, Collect;
		public DynamiteAnimationVO ()
		{
		}
	}
}
