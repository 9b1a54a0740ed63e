using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;

using elsavex.HighLevel.UI.Control;
using elsavex.Core;
using Common = Sce.PlayStation.HighLevel.GameEngine2D.Base.Common;

namespace elsavex.Audio {
	/// <summary>
	/// Managed sound.
	/// Adds volume control to the SoundPlayer via Sound
	/// </summary>
	public class ManagedSound : BaseDisposable {
		#region Properties
		/// <summary>
		/// Muting leaves the stored volume untouched, so unmuting restores it.
		/// </summary>
		public bool IsMuted {
			get { return this.isMuted; }
			set {
				if(value == this.isMuted) return;

				this.isMuted = value;
				this.updateVolume();
			}
		}

		public float Volume {
			get { return this.getVolume(); }
			set { this.setVolume(value); }
		}

		/// <summary>
		/// Ready for reuse only when the player is stopped and no owner holds it.
		/// </summary>
		public bool IsReady {
			get { return this.Player.Status == SoundStatus.Stopped && this.owner == null; }
		}

		public SoundPlayer Player {
			get { return this.player; }
		}

		public object Owner {
			get { return this.owner; }
			set {
				this.owner = value;

				// Looping stops when the owner is cleared, so a released sound finishes and
				// becomes ready again.
				if(this.owner == null) this.player.Loop = false; //Ensure looping stops when the owner is removed
			}
		}
		#endregion

		#region Fields
		private bool isMuted;
		private float volume;

		//Underlying sound player
		private SoundPlayer player;
		private Sound snd;
		//Owner of the sound
		private object owner;
		//File path of the sound
		private string path;

		private GenericFloatEffect currentVolumeTween;
		#endregion

		#region Constructor
		//Used by SoundManager, don't call this directly.
		internal ManagedSound(string path) {
			this.path = path;

			this.init();
		}
		#endregion

		#region Implementation
		//Create a new SoundPlayer
		void init() {
			//Create our a reference to sound and player
			this.snd = SoundPool.ReserveSound(this.path);
			// Each ManagedSound owns its own player but shares the pooled Sound with others on the
			// same path.
			this.player = this.snd.CreatePlayer();

			this.Volume = 1;
		}

		void updateVolume() {
			this.Player.Volume = this.isMuted ? 0 : this.volume;
		}

		public void Play() {
			this.player.Play();
		}

		public void Stop() {
			this.player.Stop();
		}

		public void VolumeTo(float targetVolume, float duration, AnimationInterpolator easing, bool stopOnComplete) {
			this.CancelCurrentVolumeTo();

			this.currentVolumeTween = new GenericFloatEffect(targetVolume, getVolume, setVolume, duration, easing);
			// Clears the reference when the fade ends. With stopOnComplete, the player also stops,
			// as in a fade-out.
			this.currentVolumeTween.EffectStopped += delegate { this.CancelCurrentVolumeTo(); };
			if(stopOnComplete) this.currentVolumeTween.EffectStopped += delegate { this.Stop(); };
			this.currentVolumeTween.Start();
		}

		public void CancelCurrentVolumeTo() {
			if(this.currentVolumeTween == null) return;

			// Stopping the tween also fires its EffectStopped handlers, so a pending
			// stop-on-complete still runs.
			this.currentVolumeTween.Stop();
			this.currentVolumeTween = null;
		}

		//Resets the player so its ready to be reused- does not stop the player though
		public void ResetPlayer() {
			this.CancelCurrentVolumeTo();
			this.Volume = 1;
			this.player.Loop = false;
		}

		//Vol prop
		private float getVolume() { return this.volume; }
		private void setVolume(float vol) {
			this.volume = vol;
			this.updateVolume();
		}

		protected override void disposeManaged() {
			this.CancelCurrentVolumeTo();

			base.disposeManaged();
		}

		protected override void disposeUnManaged() {
			// The player is disposed before the pool reference is released, since releasing the
			// last reference disposes the shared Sound.
			Common.DisposeAndNullify(ref this.player);
			SoundPool.ReleaseSound(this.path);

			base.disposeUnManaged();
		}
		#endregion
	}
}
