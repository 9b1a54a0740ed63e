/*
 * Plays one looping background track at a time and keeps its own volume and mute state. Play
 * disposes the previous Bgm and BgmPlayer and creates new ones when the path differs. Volume and
 * mute are stored in fields and pushed to the player by updateVolume, so values set while no track
 * exists take effect when the next track is created. VolumeTo tweens the stored volume through a
 * GenericFloatEffect, and starting a new tween cancels the one that is running.
 */
using System;

using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;

using elsavex.HighLevel.UI.Control;

using Common = Sce.PlayStation.HighLevel.GameEngine2D.Base.Common;

namespace elsavex.Audio {
	public class MusicChannel {
		#region Properties
		public string CurrentMusicPath { get; private set; }

		public float Volume {
			get { return this.getVolume(); }
			set { setVolume(value); }
		}

		public bool IsMuted {
			get { return this.isMuted; }
			set {
				this.isMuted = value;
				this.updateVolume();
			}
		}
		#endregion

		#region Fields
		private Bgm currentMusic;
		private BgmPlayer currentPlayer;

		private float volume;
		private bool isMuted;

		private GenericFloatEffect currentVolumeTween;
		#endregion

		#region Constructor
		public MusicChannel() {
			this.Volume = 1;
		}
		#endregion

		#region Implementation
		public void Play(string path) {
			// Asking for the track that is already playing leaves it running without restarting.
			if(path == this.CurrentMusicPath) return;

			this.destroyCurrentBgm();

			this.createBgm(path);
			this.currentPlayer.Loop = true;
			this.currentPlayer.Play();
		}

		public void VolumeTo(float targetVolume, float duration, AnimationInterpolator easing) { VolumeTo(targetVolume, duration, easing, null); }
		public void VolumeTo(float targetVolume, float duration, AnimationInterpolator easing, Action onComplete) {
			this.CancelCurrentVolumeTo();

			this.currentVolumeTween = new GenericFloatEffect(targetVolume, getVolume, setVolume, duration, easing);
			// Clearing the field when the tween stops keeps a later CancelCurrentVolumeTo from
			// touching a finished effect.
			this.currentVolumeTween.EffectStopped += delegate { this.CancelCurrentVolumeTo(); };

			if(onComplete != null) this.currentVolumeTween.EffectStopped += delegate { onComplete(); };

			this.currentVolumeTween.Start();
		}

		public void CancelCurrentVolumeTo() {
			if(this.currentVolumeTween == null) return;

			if(this.currentVolumeTween.Playing) this.currentVolumeTween.Stop();
			this.currentVolumeTween = null;
		}

		private void createBgm(string path) {
			this.CurrentMusicPath = path;
			this.currentMusic = new Bgm(path);
			this.currentPlayer = this.currentMusic.CreatePlayer();

			this.updateVolume();
		}

		private void updateVolume() {
			// There is no player before the first Play; the stored volume is applied later by
			// createBgm.
			if(this.currentPlayer == null) return;

			this.currentPlayer.Volume = this.isMuted ? 0 : this.volume;
		}

		private float getVolume() { return this.volume; }
		private void setVolume(float vol) {
			this.volume = vol;
			this.updateVolume();
		}

		private void destroyCurrentBgm() {
			if(this.currentPlayer != null) this.currentPlayer.Stop();
			Common.DisposeAndNullify(ref this.currentPlayer);
			Common.DisposeAndNullify(ref this.currentMusic);

			this.CurrentMusicPath = null;
		}
		#endregion
	}
}
