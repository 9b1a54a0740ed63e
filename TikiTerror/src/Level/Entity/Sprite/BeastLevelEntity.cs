/*
 * Level entity for a beast spawn that, on player collision, plays its attack sound and then runs
 * its animation once.
 */
using System;
using TikiTerror.Audio;
using TikiTerror.Player;
using elsavex.Audio;
using elsavex.HighLevel.GameEngine2D.Sprite;

namespace TikiTerror.Level.Entity.Sprite
{
	public class BeastLevelEntity : AnimatedLevelEntity
	{
		private string attackSound;

		public BeastLevelEntity(SpriteAnimationVO anim, string attackSound) :
			base(LevelEntityType.BeastSpawn)
		{
			this.attackSound = attackSound;
			this.SetAnimation(anim);

			// Non-looping, so each collision runs the attack animation a single time.
			this.Loop = false;
		}

		public override void ReactToPlayerCollision(PlayerSprite player)
		{
			this.attack();
		}

		private void attack()
		{
			// A null or empty sound name skips audio, but the animation still plays.
			if (!String.IsNullOrEmpty(this.attackSound))
			{
				TikiSoundChannel.SFX.Get().PlaySound(this.attackSound);
			}

			this.Play();
		}
	}
}
