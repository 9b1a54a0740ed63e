/*
 * Plays the player's one-shot sounds and manages five looping sounds, each held in its own field.
 * A Start method does nothing while its loop field is set. Otherwise it plays the sound and marks
 * it looping. If PlaySound returns null, the field stays null and the next Start call tries again.
 * A Stop method stops the loop and clears the field, so a later Start makes a fresh instance.
 * StopAllLoops runs all five Stop methods, and one-shot methods hand a sound id from the
 * PlayerSpriteSoundVO to the sound channel.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

using elsavex.Audio;
using elsavex.Core;
using elsavex.Util;
using elsavex.HighLevel.GameEngine2D;
using elsavex.HighLevel.UI;

using TikiTerror.Player;

namespace TikiTerror.Player
{
	public class PlayerSpriteSoundController : BaseDisposable
	{
		#region Private Members

		private PlayerSpriteSoundVO sounds;
		/// <summary>
		/// A non-null field means that loop is playing and owned by this controller, and it is
		/// cleared again only by the matching Stop method.
		/// </summary>
		private ManagedSound currentFallLoop;
		private ManagedSound currentInvincibilityLoop;
		private ManagedSound currentSurfLoop;
		private ManagedSound currentGlideLoop;
		private ManagedSound currentSlideLoop;

		private int			currentStepSoundIndex;
		private float		timeSinceStep;

		#endregion

		public PlayerSpriteSoundController(PlayerSpriteSoundVO sounds)
		{
			this.sounds	= sounds;

		}

		public void StartFallLoop()
		{
			// Guarding on the field keeps repeated calls from stacking several copies of the same
			// loop.
			if(currentFallLoop != null)
			{
				return;
			}

			currentFallLoop 			= sounds.SndChannel.PlaySound(sounds.Fall);

			// A failed play leaves the field null, so Stop has nothing to stop and a later Start
			// can try again.
			if(currentFallLoop == null)
				return;

			currentFallLoop.Player.Loop = true;
		}

		public void StopFallLoop()
		{
			if(currentFallLoop == null)
			{
				return;
			}

			// Clearing the field after Stop lets StartFallLoop play a new instance next time.
			currentFallLoop.Stop();
			currentFallLoop = null;
		}

		public void StartInvincibilityLoop()
		{
			if(currentInvincibilityLoop != null)
			{
				return;
			}

			currentInvincibilityLoop 		   = sounds.SndChannel.PlaySound(sounds.InvincibilityLoop);

			if(currentInvincibilityLoop == null)
				return;

			currentInvincibilityLoop.Player.Loop = true;
		}

		public void StopInvincibilityLoop()
		{
			if(currentInvincibilityLoop == null)
			{
				return;
			}

			currentInvincibilityLoop.Stop();
			currentInvincibilityLoop = null;
		}

		public void StartSurfLoop()
		{
			if(currentSurfLoop != null)
			{
				return;
			}

			currentSurfLoop 			  = sounds.SndChannel.PlaySound(sounds.SurfLoop);

			if(currentSurfLoop == null)
				return;

			currentSurfLoop.Player.Loop = true;
		}

		public void StopSurfLoop()
		{
			if(currentSurfLoop == null)
			{
				return;
			}

			currentSurfLoop.Stop();
			currentSurfLoop = null;
		}

		public void StartGlideLoop()
		{
			if(currentGlideLoop != null)
			{
				return;
			}

			currentGlideLoop = sounds.SndChannel.PlaySound(sounds.GlideLoop);

			if(currentGlideLoop == null)
				return;

			currentGlideLoop.Player.Loop = true;
		}

		public void StopGlideLoop()
		{
			if(currentGlideLoop == null)
			{
				return;
			}

			currentGlideLoop.Stop();
			currentGlideLoop = null;
		}

		public void StartSlideLoop()
		{
			if(currentSlideLoop != null)
			{
				return;
			}

			currentSlideLoop = sounds.SndChannel.PlaySound(sounds.SlideLoop);

			if(currentSlideLoop == null)
				return;

			currentSlideLoop.Player.Loop = true;
		}

		public void StopSlideLoop()
		{
			if(currentSlideLoop == null)
			{
				return;
			}

			currentSlideLoop.Stop();
			currentSlideLoop = null;
		}

		/// <summary>
		/// Only HandOfGodFalling picks the heavy impact; every other state, including ones not
		/// listed, picks the light one.
		/// </summary>
		public void PlayHitGround(PlayerState state)
		{
			String	soundId	= null;

			switch(state)
			{
				case PlayerState.HandOfGodFalling:
					soundId	= sounds.HitGroundHeavy;
					break;

				default:
					soundId	= sounds.HitGroundLight;
					break;
			}


			// If the chosen id in the VO is null, nothing is played.
			if(soundId != null)
			{
				sounds.SndChannel.PlaySound(soundId);
			}
		}
		
		public void PlayDynamiteExplosion()
		{
			sounds.SndChannel.PlaySound(sounds.DynamiteExplosion);
		}

		public void PlaySpeedBoost()
		{
			sounds.SndChannel.PlaySound(sounds.SpeedBoost);
		}

		public void PlayStartGameScream()
		{
			sounds.SndChannel.PlaySound(sounds.StartGameScream);
		}

		public void PlayLavaCloseScream()
		{
			// The array length is the bound for a random index, so LavaCloseScreams needs at least
			// one entry for a scream to be chosen.
			String	soundId	= sounds.LavaCloseScreams[RandUtil.Rand.Next(sounds.LavaCloseScreams.Length)];

			sounds.SndChannel.PlaySound(soundId);

		}

		public void UpdateStepSound(float dt)
		{

		}

		public void PlayFacePlant()
		{
			sounds.SndChannel.PlaySound(sounds.FacePlant);
		}

		public void PlayClothesLine()
		{
			sounds.SndChannel.PlaySound(sounds.ClothesLine);
		}

		public void PlaySpearHit()
		{
			sounds.SndChannel.PlaySound(sounds.Spear);
		}

		public void PlayTumble()
		{
			sounds.SndChannel.PlaySound(sounds.Tumble);
		}

		public void PlayBurnButt()
		{
			sounds.SndChannel.PlaySound(sounds.BurnButt);
		}

		public void PlayBurnDeath()
		{
			sounds.SndChannel.PlaySound(sounds.Burn);
		}

		public void PlayPitDeath()
		{
			sounds.SndChannel.PlaySound(sounds.Death);
		}

		public void PlaySpikeDeath()
		{
			sounds.SndChannel.PlaySound(sounds.Spike);
		}

		/// <summary>
		/// Each Stop method returns at once if its loop is not playing, so this can be called at
		/// any time.
		/// </summary>
		public void StopAllLoops()
		{
			StopFallLoop();
			StopGlideLoop();
			StopSlideLoop();
			StopInvincibilityLoop();
			StopSurfLoop();
		}
	}
}
