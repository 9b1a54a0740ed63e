/*
 * Runs an action after a given number of effect updates, finishing at once if the action is null.
 */
using System;

using Sce.PlayStation.HighLevel.UI;

namespace elsavex.HighLevel.UI.Control {
	public class DelayFramesExecutor : Effect {
		#region Fields
		private int frames;
		private Action action;
		#endregion

		#region Constructor
		public DelayFramesExecutor(int frames, Action action) {
			this.frames = frames;
			this.action = action;
		}
		#endregion

		#region Implementation
		protected override void OnStart() {
			if(action == null) this.Stop();
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime) {
			this.frames--;
			// A count of 1 or 0 fires on the first update; a count of 3 fires on the third.
			if(this.frames <= 0) {
				if(action != null) action();
				return EffectUpdateResponse.Finish;
			}

			return EffectUpdateResponse.Continue;
		}

		protected override void OnStop() {}
		#endregion
	}
}
