/*
 * Pulses a jewel image: it grows to 1.15 over 100 ms, holds for 250 and shrinks back over 100,
 * while its colour flashes to white over 75 and after a 275 wait fades back to the default grey
 * over 100. Each effect sequence is kept in a field that its OnComplete handler sets back to null.
 * That null tells scaleJewel and blinkJewel whether to build a new sequence or adjust the one
 * already running.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using elsavex.HighLevel.UI.Control;

namespace TikiTerror.UI.Control
{
	public class JewelPulseController
	{
		private const float JEWEL_SCALE_HOLD_TIME = 250;
		private readonly UIColor DEFAULT_JEWEL_COLOR = new UIColor(0.75f, 0.75f, 0.75f, 1f);
		/// <summary>
		/// No-op used by delayed executors that only need to take up time in a sequence.
		/// </summary>
		private static readonly Action BLANK_ACTION = () => { };

		private EffectSequence jewelScaleEffect;
		private EffectSequence jewelBlinkEffect;
		/// <summary>
		/// Becomes true 75 after the white flash ends; until then a new pulse leaves the blink
		/// alone.
		/// </summary>
		private bool jewelBlinkCancellable;

		private ImageBox targetImg;

		public JewelPulseController(ImageBox targetImg)
		{
			this.targetImg = targetImg;
			targetImg.PivotType = PivotType.MiddleCenter;
			targetImg.Color = DEFAULT_JEWEL_COLOR;
		}

		public void PulseJewel()
		{
			scaleJewel();
			blinkJewel();
		}

		private void blinkJewel()
		{
			if(jewelBlinkEffect != null)
			{
				// Once the flag is set, the running blink is cleared and the colour reset, so the
				// new flash always starts from grey.
				if(!jewelBlinkCancellable)
					return;
				
				jewelBlinkEffect.Clear();
				targetImg.Color = getDefaultJewelColor();
			}

			jewelBlinkCancellable		= false;

			jewelBlinkEffect			= new EffectSequence();
			jewelBlinkEffect.Add(new UIColorEffect(new UIColor(1, 1, 1, 1), targetImg.GetColor, targetImg.SetColor, 75, new AnimationInterpolator(AnimationUtility.LinearInterpolator)));
			jewelBlinkEffect.Add(new DelayedExecutor(75, allowJewelCancel));
			jewelBlinkEffect.Add(new DelayedExecutor(200, BLANK_ACTION));
			jewelBlinkEffect.Add(new UIColorEffect(getDefaultJewelColor(), targetImg.GetColor, targetImg.SetColor, 100, new AnimationInterpolator(AnimationUtility.LinearInterpolator)));
			jewelBlinkEffect.OnComplete	+= (sender, e) => jewelBlinkEffect = null;
			jewelBlinkEffect.Start();
		}

		private void allowJewelCancel()
		{
			jewelBlinkCancellable = true;
		}

		private UIColor getDefaultJewelColor()
		{
			// Builds a new UIColor from the default's components each time it is called.
			return new UIColor(DEFAULT_JEWEL_COLOR.R, DEFAULT_JEWEL_COLOR.G, DEFAULT_JEWEL_COLOR.B, DEFAULT_JEWEL_COLOR.A);
		}

		private void scaleJewel()
		{
			if(jewelScaleEffect != null)
			{
				Effect currentEffect	= jewelScaleEffect.CurrentEffect;
				// During the hold, the hold is stretched to 250 from now. If 100 of it has passed,
				// Time becomes 350, leaving 250 more.
				if(currentEffect is DelayedExecutor)
				{
					(currentEffect as DelayedExecutor).Time		= currentEffect.TotalElapsedTime + JEWEL_SCALE_HOLD_TIME;
				}
				else
				{
					// A shrinking sequence (target scale 1) is stopped and rebuilt so the jewel
					// grows again. A growing one (target 1.15) is left to finish as it is.
					if((currentEffect as ZoomEffect).TargetScaleX == 1)
					{
						jewelScaleEffect.Stop();
						jewelScaleEffect	= null;
						scaleJewel();
					}
				}
			}
			else
			{
				jewelScaleEffect			= new EffectSequence();
				jewelScaleEffect.Add(new ZoomEffect(targetImg, 100, 1.15f, ZoomEffectInterpolator.Linear));
				jewelScaleEffect.Add(new DelayedExecutor(JEWEL_SCALE_HOLD_TIME, BLANK_ACTION));
				jewelScaleEffect.Add(new ZoomEffect(targetImg, 100, 1f, ZoomEffectInterpolator.Linear));
				jewelScaleEffect.OnComplete	+= (sender, e) => jewelScaleEffect = null;
				jewelScaleEffect.Start();
			}
		}
	}
}
