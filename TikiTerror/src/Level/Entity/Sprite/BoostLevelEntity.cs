/*
 * Boost pickup that plays its Spin animation from construction and, when the player touches it,
 * switches to Collect; BoostAnimationVO only carries that pair of animations.
 */
using System.Json;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;
using TikiTerror.Core;


namespace TikiTerror.Level.Entity.Sprite
{
	public class BoostAnimationVO
	{
		public SpriteAnimationVO Spin;
		public SpriteAnimationVO Collect;
	}
	
	public class BoostLevelEntity : AnimatedLevelEntity
	{
		public BoostAnimationVO Animations { get; private set; }
		
		public BoostLevelEntity (BoostAnimationVO animations) : base (LevelEntityType.BoostPowerup)
		{
			Animations = animations;
			SetAnimation (animations.Spin);
			Play ();
		}
		
		#region AnimatedLevelSprite implementation
		public override void ReactToPlayerCollision (PlayerSprite player)
		{
			SetAnimation (Animations.Collect);
			// Collect plays through once instead of repeating.
			Loop = false;
			Play ();
		}
		#endregion
	}
}
