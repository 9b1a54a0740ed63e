/*
 * Shakes a widget by moving it a random step on each update for Time seconds. It then puts the
 * widget back at the position it had when the effect started, and stopping early also restores
 * that position.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using RandGenerator = Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.RandGenerator;

namespace elsavex.HighLevel.UI.Control {
	public class ShakeEffect : Effect {
		#region Fields
		public float Time;
		public float ShakeAmt;
		public Vector2 ShakeDir;

		private Vector2 startPos;
		private Vector2 currentPos;

		private RandGenerator rand;
		#endregion

		#region Constructor
		public ShakeEffect(Widget widget, float time, float shakeAmt) : this(widget, time, shakeAmt, Vector2.One) {}

		public ShakeEffect(Widget widget, float time, float shakeAmt, Vector2 shakeDir) : base() {
			this.Widget = widget;
			this.Time = time;
			this.ShakeAmt = shakeAmt;
			this.ShakeDir = shakeDir;

			this.rand = new RandGenerator(0);
		}
		#endregion

		#region Implementation
		protected override void OnStart() {
			startPos = new Vector2(this.Widget.X, this.Widget.Y);
			currentPos = startPos;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime) {
			if(this.TotalElapsedTime < this.Time) {
				// Steps add up from the previous position rather than from the start, and ShakeDir
				// scales each axis. With ShakeAmt 2 and ShakeDir (1,0), X moves up to 2 per update
				// and Y stays.
				currentPos = currentPos + (this.rand.NextVector2Minus1_1() * ShakeAmt * ShakeDir);
				this.Widget.X = currentPos.X;
				this.Widget.Y = currentPos.Y;

				return EffectUpdateResponse.Continue;
			} else { //Stop the effect when time is up
				this.Widget.X = startPos.X;
				this.Widget.Y = startPos.Y;

				return EffectUpdateResponse.Finish;
			}
		}

		protected override void OnStop() {
			this.Widget.X = startPos.X;
			this.Widget.Y = startPos.Y;
		}
		#endregion
	}
}
