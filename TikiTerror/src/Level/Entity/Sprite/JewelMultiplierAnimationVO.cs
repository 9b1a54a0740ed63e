/*
 * Holds the two animations of a jewel multiplier powerup.
 */
using elsavex.HighLevel.GameEngine2D.Sprite;

namespace TikiTerror.Level.Entity.Sprite
{
	public class JewelMultiplierAnimationVO
	{
		public SpriteAnimationVO Spin;
		public SpriteAnimationVO Collect;
	}
}
