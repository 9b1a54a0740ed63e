/*
 * Tweens a UIColor through getter and setter delegates over Time seconds. It blends red, green,
 * blue and alpha separately, using one interpolator value per update, and sets the exact target
 * color once Time has elapsed.
 */
using System;

using Sce.PlayStation.HighLevel.UI;

namespace elsavex.HighLevel.UI.Control {
	public class UIColorEffect : Effect {
		#region Properties
		public float Time { get; set; }
		#endregion

		#region Fields
		private Func<UIColor> getProp;
		private Action<UIColor> setProp;
		private UIColor targetColor;
		private UIColor startColor;
		private UIColor deltaColor;
		private AnimationInterpolator interpolatorCallback;
		#endregion

		#region Constructor
		public UIColorEffect(UIColor targetColor, Func<UIColor> getProp, Action<UIColor> setProp, float time, AnimationInterpolator interpolator) {
			this.getProp = getProp;
			this.setProp = setProp;

			this.targetColor = targetColor;

			this.interpolatorCallback = interpolator;

			this.Time = time;
		}
		#endregion

		#region Implementation
		protected override void OnStart() {
			// The start color is read when the effect starts, so changes made before Start are
			// used.
			this.startColor = getProp();
			// Channels may be negative here when the target is darker or more transparent than the
			// start.
			this.deltaColor = new UIColor(this.targetColor.R - this.startColor.R, this.targetColor.G - this.startColor.G, this.targetColor.B - this.startColor.B, this.targetColor.A - this.startColor.A);
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime) {
			if(this.TotalElapsedTime < this.Time) {
				var t = interpolatorCallback(0, 1, this.TotalElapsedTime / this.Time);
				// Red going from 0.2 toward 1 with an interpolator output of 0.5 gives 0.2 + 0.8 ×
				// 0.5 = 0.6.
				var newColor = new UIColor(this.startColor.R + this.deltaColor.R * t,
					this.startColor.G + this.deltaColor.G * t,
					this.startColor.B + this.deltaColor.B * t,
					this.startColor.A + this.deltaColor.A * t);
				setProp(newColor);

				return EffectUpdateResponse.Continue;
			} else {
				setProp(this.targetColor);

				return EffectUpdateResponse.Finish;
			}
		}

		protected override void OnStop() {}
		#endregion
	}
}
