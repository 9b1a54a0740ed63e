/*
 * Tiki cup token that plays Spin from construction and, on player contact, switches to its Collect
 * animation, shifts itself and plays once.
 */
using System.Json;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using TikiTerror.Core;


namespace TikiTerror.Level.Entity.Sprite
{
	public class TikiCupAnimationVO
	{
		public SpriteAnimationVO Spin;
		public SpriteAnimationVO Collect;
	}
	
	public class TikiCupLevelEntity : AnimatedLevelEntity
	{
		public TikiCupAnimationVO Animations { get; private set; }
		
		public TikiCupLevelEntity (TikiCupAnimationVO animations) : base (LevelEntityType.TikiCupToken)
		{	
			Animations = animations;
			SetAnimation (animations.Spin);
			Play ();
		}
		
		#region AnimatedLevelEntity implementation
		public override void ReactToPlayerCollision (PlayerSprite player)
		{
			SetAnimation (Animations.Collect);
			Vector2 pos = Display.Position;
			// Y drops by half the collect animation's height; e.g. height 40 at Y 120 gives 100.
			pos.Y -= CurrentAnimation.AnimationBounds.Y / 2f;
			Display.Position = pos;
			Loop = false;
			Play ();
		}
		#endregion
	}
}
