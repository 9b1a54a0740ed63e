/*
 * Holds the sprite animations and sound settings that HandOfGodSprite reads to run the hand
 * entering, shooting and leaving, with the lightning and blast effects beneath it.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core.Environment;

using elsavex.Audio;
using elsavex.Core.Texture;
using elsavex.Core;
using elsavex.HighLevel.GameEngine2D.Sprite;

namespace TikiTerror.Powerup
{
	public class HandOfGodAnimationVO
	{
	public SpriteAnimationVO HandIn;
	public SpriteAnimationVO HandShoot;
	public SpriteAnimationVO HandOut;
	public SpriteAnimationVO Blast;
	public SpriteAnimationVO Lightning;

	public string ActivateSound;
	public string BlastSound;
	/// <summary>
	/// Channel that HandOfGodSprite uses to play both ActivateSound and BlastSound by name.
	/// </summary>
	public SoundChannel SndChannel;
		
		public HandOfGodAnimationVO () {}
	}
}
