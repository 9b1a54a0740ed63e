/*
 * Tweens a float through getter and setter delegates over Time seconds. Each update writes the
 * start value plus the delta scaled by the interpolator's output, and it writes the exact target
 * once Time has elapsed.
 */
using System;

using Sce.PlayStation.HighLevel.UI;

namespace elsavex.HighLevel.UI.Control {
	public class GenericFloatEffect : Effect {
		#region Properties
		public float Time { get; set; }
		#endregion

		#region Fields
		private Func<float> getProp;
		private Action<float> setProp;
		private float target;
		private float start;
		private float delta;
		private AnimationInterpolator interpolatorCallback;
		#endregion

		#region Constructor
		public GenericFloatEffect(float target, Func<float> getProp, Action<float> setProp, float time, AnimationInterpolator interpolator) {
			this.getProp = getProp;
			this.setProp = setProp;

			this.target = target;

			this.interpolatorCallback = interpolator;

			this.Time = time;
		}
		#endregion

		#region Implementation
		protected override void OnStart() {
			// The start value is read when the effect starts, not when it is constructed.
			this.start = getProp();
			this.delta = this.target - this.start;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime) {
			if(this.TotalElapsedTime < this.Time) {
				// With start 1, target 0, Time 2 and elapsed 0.5, an interpolator returning 0.25
				// gives 0.75.
				var t = interpolatorCallback(0, 1, this.TotalElapsedTime / this.Time);
				var newVal = this.start + this.delta * t;
				setProp(newVal);

				return EffectUpdateResponse.Continue;
			} else {
				setProp(this.target);

				return EffectUpdateResponse.Finish;
			}
		}

		protected override void OnStop() {}
		#endregion
	}
}
