/*
 * Drives the lava warning audio from a distance factor by crossfading the main music channel
 * against two looping warning tracks. The constructor starts both loops at once at zero volume, so
 * later state changes only fade volumes and never restart playback. UpdateLavaWarnMusic sorts the
 * factor into one of three bands and fades all three sources only when the band changes.
 * PlayEatSound silences the loops before the eat sound. If either loop cannot be obtained, all
 * warning-music handling is skipped and only one-shot sounds play.
 */
using Sce.PlayStation.HighLevel.UI;

using elsavex.Audio;
using elsavex.Core;

namespace TikiTerror.Lava
{
	/// <summary>
	/// Sound ids and the two channels the lava controller plays through.
	/// </summary>
	public class LavaSoundVO
	{
		public SoundChannel		SndChannel;
		public MusicChannel		MusicChannel;
		public string			CloseLoop;
		public string			VeryCloseLoop;
		public string			Eat;
	}

	public class LavaSoundController : BaseDisposable
	{
		#region Private Members

		/// <summary>
		/// Remembers the last band applied, so fades start only on a band change.
		/// </summary>
		private LavaSoundVO sounds;
		private LavaWarnMusicState currentWarnState;
		private ManagedSound	closeMusic;
		private ManagedSound	veryCloseMusic;
		private bool			loopsUnavailable;

		#endregion

		public LavaSoundController(LavaSoundVO sounds)
		{
			this.sounds			= sounds;
			currentWarnState	= LavaWarnMusicState.Normal;
			prepMusic();
		}

		private void prepMusic()
		{
			// Both loops play silently for the controller's lifetime, and UpdateLavaWarnMusic only
			// fades their volume up or down.
			if(sounds.SndChannel.TryGetSoundInstance(sounds.CloseLoop, this, out closeMusic))
			{
				closeMusic.Volume 		= 0;
				closeMusic.Player.Loop	= true;
				closeMusic.Play();
			}
	
			if(sounds.SndChannel.TryGetSoundInstance(sounds.VeryCloseLoop, this, out veryCloseMusic))
			{
				veryCloseMusic.Volume		= 0;
				veryCloseMusic.Player.Loop	= true;
				veryCloseMusic.Play();
			}

			// If either loop is missing, the flag makes stopLavaWarnMusic and UpdateLavaWarnMusic
			// return early, so neither touches a null loop.
			loopsUnavailable	= (veryCloseMusic == null || closeMusic == null);
		}

		public void PlayEatSound()
		{
			// currentWarnState is left as it was, so the loops stay silent until the band changes
			// or ResetState lets the next update fade them back in.
			stopLavaWarnMusic();
			sounds.SndChannel.PlaySound(sounds.Eat);
		}

		private void stopLavaWarnMusic()
		{
			if(loopsUnavailable)
				return;

			// Any running fade is cancelled first so it cannot raise the volume again after it is
			// set to zero.
			closeMusic.CancelCurrentVolumeTo();
			closeMusic.Volume		= 0;
			veryCloseMusic.CancelCurrentVolumeTo();
			veryCloseMusic.Volume	= 0;
		}

		/// <summary>
		/// Only the remembered band changes, not any volume, so the next update whose band is not
		/// Normal runs its fades again.
		/// </summary>
		public void ResetState()
		{
			currentWarnState = LavaWarnMusicState.Normal;
		}

		public void UpdateLavaWarnMusic(float distanceFactor)
		{
			LavaWarnMusicState	newWarnState	= getStateFromDistanceFactor(distanceFactor);

			// When loops are unavailable the early return also leaves currentWarnState unchanged.
			if(newWarnState == currentWarnState || loopsUnavailable)
				return;

			currentWarnState				= newWarnState;

			switch(newWarnState)
			{
				// Main music comes back over 3000 while the very-close loop drops faster, in 500.
				case LavaWarnMusicState.Normal:
					sounds.MusicChannel.VolumeTo(1, 3000, new AnimationInterpolator(AnimationUtility.LinearInterpolator));
					closeMusic.VolumeTo(0, 3000, new AnimationInterpolator(AnimationUtility.LinearInterpolator), false);
					veryCloseMusic.VolumeTo(0, 500, new AnimationInterpolator(AnimationUtility.LinearInterpolator), false);

					break;

				case LavaWarnMusicState.Close:
					sounds.MusicChannel.VolumeTo(0, 3000, new AnimationInterpolator(AnimationUtility.LinearInterpolator));
					closeMusic.VolumeTo(1, 3000, new AnimationInterpolator(AnimationUtility.LinearInterpolator), false);
					veryCloseMusic.VolumeTo(0, 500, new AnimationInterpolator(AnimationUtility.LinearInterpolator), false);
					break;

				// The very-close band switches all three sources over 500, faster than the 3000
				// used to enter the close band.
				case LavaWarnMusicState.VeryClose:
					sounds.MusicChannel.VolumeTo(0, 500, new AnimationInterpolator(AnimationUtility.LinearInterpolator));
					closeMusic.VolumeTo(0, 500, new AnimationInterpolator(AnimationUtility.LinearInterpolator), false);
					veryCloseMusic.VolumeTo(1, 500, new AnimationInterpolator(AnimationUtility.LinearInterpolator), false);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Bands are open at the top: 1.2 gives Normal, 1.0 and 0.8 give Close, and 0.5, 0 or any
		/// negative value give VeryClose.
		/// </summary>
		private LavaWarnMusicState getStateFromDistanceFactor(float distanceFactor)
		{
			if(distanceFactor > 1.0f)
			{
				return LavaWarnMusicState.Normal;
			}
			else if(distanceFactor > 0.5f)
			{
				return LavaWarnMusicState.Close;
			}
			else
			{
				return LavaWarnMusicState.VeryClose;
			}
		}

		/// <summary>
		/// Each loop is stopped and its Owner and field are cleared, and only if the loop was
		/// obtained.
		/// </summary>
		protected override void disposeManaged()
		{
			if(closeMusic != null)
			{
				closeMusic.Stop();
				closeMusic.Owner	= null;
				closeMusic			= null;
			}

			if(veryCloseMusic != null)
			{
				veryCloseMusic.Stop();
				veryCloseMusic.Owner	= null;
				veryCloseMusic			= null;
			}

			base.disposeManaged();
		}

		protected override void disposeUnManaged()
		{
			base.disposeUnManaged();
		}

		#region LavaWarnMusicState enum

		private enum LavaWarnMusicState
		{
			Normal,
			Close,
			VeryClose
		}

		#endregion
	}
}
