/*
 * Drives the lava warning HUD from a two-value state. All four widgets are hidden at construction
 * and shown or hidden together on each state change. While in Warn, each Update spins the second
 * background and jitters the icon around its starting point. SetLavaDistanceFactor slides the
 * meter no matter which state is current.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;

namespace TikiTerror.UI.Control
{
	public class LavaWarningController
	{
		#region private

		Widget lavaBg, lavaBg2, lavaIcon, warnMeterImg;
		LavaWarningState currentWarningState;
		Random rand;
		Vector2 oIconPos;

		#endregion private

		public LavaWarningController (Widget lavaBg,
		                              Widget lavaBg2,
		                              Widget lavaIcon,
		                              Widget warnMeterImg)
		{
			this.lavaBg = lavaBg;
			this.lavaBg2 = lavaBg2;
			this.lavaIcon = lavaIcon;
			this.warnMeterImg = warnMeterImg;
			currentWarningState = LavaWarningState.Hidden;
			// A centre pivot makes the incremental rotation in updateShake spin the image in
			// place.
			lavaBg2.PivotType = PivotType.MiddleCenter;
			rand = new Random ();
			// Shake offsets and state resets are always measured from this stored origin, so the
			// icon cannot drift over time.
			oIconPos = new Vector2 (lavaIcon.X, lavaIcon.Y);
			lavaBg.Visible = false;
			lavaBg2.Visible = false;
			lavaIcon.Visible = false;
			warnMeterImg.Visible = false;
		}

		public void Update (float dt)
		{
			switch (currentWarningState) {
			case LavaWarningState.Warn: {
					updateShake ();
					break;
				}
			}
		}
		
		// Don't need to fire every update
		uint offStep;
		void updateShake ()
		{
			// Multiplies onto the current transform, so rotation builds up by 0.02 rad on every
			// Warn update.
			lavaBg2.Transform3D = lavaBg2.Transform3D * Matrix4.RotationZ (0.02f);
			// offStep alternates 1, 0, 1, 0, so the icon jitter runs on every second call only.
			if ((offStep = (offStep + 1) % 2) != 0)
				return;
			// NextDouble() * 8 - 4 gives an offset in the range [-4, 4) pixels on each axis.
			lavaIcon.X = oIconPos.X + (float)rand.NextDouble () * 8 - 4;
			lavaIcon.Y = oIconPos.Y + (float)rand.NextDouble () * 8 - 4;
		}

		public void SetLavaDistanceFactor (float distanceFactor)
		{
			distanceFactor = FMath.Clamp (distanceFactor, 0, 1);
			// At factor 1 the meter sits at X = 0; at 0 it is pushed left by Width - 75, leaving
			// 75 px showing. For example, Width 275 and factor 0.5 give X = -100.
			warnMeterImg.X = -(warnMeterImg.Width - 75) * (1 - distanceFactor);
		}

		public void SetWarningState (LavaWarningState state)
		{
			if (state == currentWarningState)
				return;
			
			currentWarningState = state;
			// Returns the icon to its origin, undoing any shake offset left over from Warn.
			lavaIcon.X = oIconPos.X;
			lavaIcon.Y = oIconPos.Y;
			
			switch (state) {
			case LavaWarningState.Hidden:
				lavaBg.Visible = false;
				lavaBg2.Visible = false;
				lavaIcon.Visible = false;
				warnMeterImg.Visible = false;
				break;
			case LavaWarningState.Warn:
				lavaBg.Visible = true;
				lavaBg2.Visible = true;
				lavaIcon.Visible = true;
				warnMeterImg.Visible = true;
				break;
			}
		}
	}
}
