/*
 * Surfing pickup that plays its Spin animation from construction and, when the player touches it,
 * switches to Collect and plays that once instead of looping.
 */
using System.Json;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;


namespace TikiTerror.Level.Entity.Sprite
{
	public class SurfboardLevelEntity : AnimatedLevelEntity
	{
		public SurfboardAnimationVO Animations { get; private set; }
		
		public SurfboardLevelEntity (SurfboardAnimationVO animations) : base (LevelEntityType.SurfingPowerup)
		{	
			Animations = animations;
			SetAnimation (animations.Spin);
			Play ();
		}
		
		#region AnimatedLevelSprite implementation
		public override void ReactToPlayerCollision (PlayerSprite player)
		{
			// collect
			SetAnimation (Animations.Collect);
			Loop = false;
			Play ();
		}
		#endregion
	}
}
