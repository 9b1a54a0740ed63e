// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI effects: the Effect lifecycle driven by UISystem.Update (milliseconds), DelayedExecutor and the toolkit's effects.
using System;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.UI
{
	/// <summary>
	/// Each concrete effect reads the widget's starting position, Alpha or scale in OnStart. On
	/// every tick it turns TotalElapsedTime into a 0..1 ratio through Progress(Time), shapes that
	/// ratio with the AnimationUtility curve its Interpolator value picks, and writes the result to
	/// the widget. When the ratio reaches 1 it sets the exact end value, or hides the widget, and
	/// answers Finish. Effect.Tick then restarts or stops it. For example, a 500 ms linear
	/// FadeInEffect that has run 250 ms gets ratio 0.5 and sets Alpha to 0.5.
	/// </summary>
	public delegate float AnimationInterpolator(float from, float to, float ratio);

	/// <summary>
	/// Interpolation functions: value from `from` to `to` at ratio 0..1.
	/// </summary>
	public static class AnimationUtility
	{
		public static float LinearInterpolator(float from, float to, float ratio)
		{
			return from + (to - from) * ratio;
		}

		public static float EaseInQuadInterpolator(float from, float to, float ratio)
		{
			return from + (to - from) * ratio * ratio;
		}

		public static float EaseOutQuadInterpolator(float from, float to, float ratio)
		{
			return from + (to - from) * ratio * (2f - ratio);
		}

		public static float EaseOutCubicInterpolator(float from, float to, float ratio)
		{
			float r = ratio - 1f;
			return from + (to - from) * (r * r * r + 1f);
		}

		public static float EaseOutCircInterpolator(float from, float to, float ratio)
		{
			float r = ratio - 1f;
			return from + (to - from) * (float)Math.Sqrt(Math.Max(0f, 1f - r * r));
		}

		/// <summary>Bounces on the target at the end (ease-out bounce).</summary>
		public static float BounceInterpolator(float from, float to, float ratio)
		{
			float r = ratio;
			float t;
			if (r < 1f / 2.75f)
			{
				t = 7.5625f * r * r;
			}
			else if (r < 2f / 2.75f)
			{
				r -= 1.5f / 2.75f;
				t = 7.5625f * r * r + 0.75f;
			}
			else if (r < 2.5f / 2.75f)
			{
				r -= 2.25f / 2.75f;
				t = 7.5625f * r * r + 0.9375f;
			}
			else
			{
				r -= 2.625f / 2.75f;
				t = 7.5625f * r * r + 0.984375f;
			}
			return from + (to - from) * t;
		}

		/// <summary>Springs past the target and settles (ease-out elastic).</summary>
		internal static float ElasticInterpolator(float from, float to, float ratio)
		{
			if (ratio <= 0f || ratio >= 1f)
				return ratio <= 0f ? from : to;
			float t = (float)(Math.Pow(2.0, -10.0 * ratio) * Math.Sin((ratio - 0.075) * (2.0 * Math.PI) / 0.3) + 1.0);
			return from + (to - from) * t;
		}

		/// <summary>Goes a little past the target and comes back (ease-out back).</summary>
		internal static float OvershootInterpolator(float from, float to, float ratio)
		{
			const float s = 1.70158f;
			float r = ratio - 1f;
			return from + (to - from) * (r * r * ((s + 1f) * r + s) + 1f);
		}
	}

	/// <summary>
	/// Start adds the effect to UISystem's running effects and calls OnStart; each UISystem.Update adds the frame's
	/// milliseconds to TotalElapsedTime and calls OnUpdate until it answers Finish (then it restarts when Repeating,
	/// or stops); Stop calls OnStop and raises EffectStopped.
	/// </summary>
	public abstract class Effect
	{
		public event EventHandler<EventArgs> EffectStopped;

		public Widget Widget { get; set; }
		public bool Repeating { get; set; }
		public bool Playing { get; private set; }
		public float TotalElapsedTime { get; private set; }

		public void Start()
		{
			TotalElapsedTime = 0f;
			if (!Playing)
			{
				Playing = true;
				UISystem.AddEffect(this);
			}
			OnStart();
		}

		public void Stop()
		{
			if (!Playing)
				return;
			Playing = false;
			UISystem.RemoveEffect(this);
			OnStop();
			if (EffectStopped != null)
				EffectStopped(this, EventArgs.Empty);
		}

		internal void Tick(float elapsedTime)
		{
			if (!Playing)
				return;
			TotalElapsedTime += elapsedTime;
			if (OnUpdate(elapsedTime) == EffectUpdateResponse.Finish && Playing)
			{
				if (Repeating)
				{
					TotalElapsedTime = 0f;
					OnStart();
				}
				else
				{
					Stop();
				}
			}
		}

		/// <summary>TotalElapsedTime over the given time, at most 1.</summary>
		internal float Progress(float time)
		{
			return time <= 0f ? 1f : Math.Min(1f, TotalElapsedTime / time);
		}

		protected abstract void OnStart();

		protected abstract EffectUpdateResponse OnUpdate(float elapsedTime);

		protected abstract void OnStop();
	}

	/// <summary>
	/// Runs the action once Time milliseconds have passed (Time may be extended while it runs).
	/// </summary>
	public class DelayedExecutor : Effect
	{
		private readonly Action action;

		public float Time { get; set; }

		public DelayedExecutor(float time, Action action)
		{
			Time = time;
			this.action = action;
		}

		public static DelayedExecutor CreateAndStart(float time, Action action)
		{
			DelayedExecutor executor = new DelayedExecutor(time, action);
			executor.Start();
			return executor;
		}

		protected override void OnStart()
		{
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			if (TotalElapsedTime < Time)
				return EffectUpdateResponse.Continue;
			if (action != null)
				action();
			return EffectUpdateResponse.Finish;
		}

		protected override void OnStop()
		{
		}
	}

	/// <summary>
	/// Shows the widget and raises its Alpha from 0 to 1.
	/// </summary>
	public class FadeInEffect : Effect
	{
		public float Time { get; set; }
		public FadeInEffectInterpolator Interpolator { get; set; }

		public FadeInEffect() : this(null, 500f, FadeInEffectInterpolator.Linear)
		{
		}

		public FadeInEffect(Widget widget, float time, FadeInEffectInterpolator interpolator)
		{
			Widget = widget;
			Time = time;
			Interpolator = interpolator;
		}

		protected override void OnStart()
		{
			Widget.Visible = true;
			Widget.Alpha = 0f;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			float ratio = Progress(Time);
			Widget.Alpha = Interpolator == FadeInEffectInterpolator.EaseOutQuad
				? AnimationUtility.EaseOutQuadInterpolator(0f, 1f, ratio)
				: ratio;
			return ratio >= 1f ? EffectUpdateResponse.Finish : EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
			Widget.Alpha = 1f;
		}
	}

	/// <summary>
	/// Lowers the widget's Alpha to 0, then hides it and gives it back its Alpha.
	/// </summary>
	public class FadeOutEffect : Effect
	{
		private float startAlpha;

		public float Time { get; set; }
		public FadeOutEffectInterpolator Interpolator { get; set; }

		public FadeOutEffect() : this(null, 500f, FadeOutEffectInterpolator.Linear)
		{
		}

		public FadeOutEffect(Widget widget, float time, FadeOutEffectInterpolator interpolator)
		{
			Widget = widget;
			Time = time;
			Interpolator = interpolator;
		}

		public static FadeOutEffect CreateAndStart(Widget widget, float time, FadeOutEffectInterpolator interpolator)
		{
			FadeOutEffect effect = new FadeOutEffect(widget, time, interpolator);
			effect.Start();
			return effect;
		}

		protected override void OnStart()
		{
			startAlpha = Widget.Alpha;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			float ratio = Progress(Time);
			float eased = Interpolator == FadeOutEffectInterpolator.EaseOutQuad
				? AnimationUtility.EaseOutQuadInterpolator(0f, 1f, ratio)
				: ratio;
			Widget.Alpha = startAlpha * (1f - eased);
			if (ratio < 1f)
				return EffectUpdateResponse.Continue;
			Widget.Visible = false;
			return EffectUpdateResponse.Finish;
		}

		protected override void OnStop()
		{
			Widget.Alpha = startAlpha;
		}
	}

	/// <summary>
	/// Moves the widget's X/Y to the target.
	/// </summary>
	public class MoveEffect : Effect
	{
		private float startX;
		private float startY;

		public float Time { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public MoveEffectInterpolator Interpolator { get; set; }

		public MoveEffect(Widget widget, float time, float x, float y, MoveEffectInterpolator interpolator)
		{
			Widget = widget;
			Time = time;
			X = x;
			Y = y;
			Interpolator = interpolator;
		}

		protected override void OnStart()
		{
			startX = Widget.X;
			startY = Widget.Y;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			float ratio = Progress(Time);
			AnimationInterpolator interpolator = Interpolator == MoveEffectInterpolator.EaseOutQuad ? AnimationUtility.EaseOutQuadInterpolator
				: Interpolator == MoveEffectInterpolator.Overshoot ? AnimationUtility.OvershootInterpolator
				: (AnimationInterpolator)AnimationUtility.LinearInterpolator;
			if (ratio >= 1f)
			{
				Widget.SetPosition(X, Y);
				return EffectUpdateResponse.Finish;
			}
			Widget.SetPosition(interpolator(startX, X, ratio), interpolator(startY, Y, ratio));
			return EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
		}
	}

	/// <summary>
	/// Shows the widget and slides it in from one screen size away, moving in MoveDirection, to where it was.
	/// </summary>
	public class SlideInEffect : Effect
	{
		private float targetX;
		private float targetY;

		public float Time { get; set; }
		public FourWayDirection MoveDirection { get; set; }
		public SlideInEffectInterpolator Interpolator { get; set; }

		public SlideInEffect() : this(null, 500f, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutQuad)
		{
		}

		public SlideInEffect(Widget widget, float time, FourWayDirection moveDirection, SlideInEffectInterpolator interpolator)
		{
			Widget = widget;
			Time = time;
			MoveDirection = moveDirection;
			Interpolator = interpolator;
		}

		protected override void OnStart()
		{
			targetX = Widget.X;
			targetY = Widget.Y;
			Widget.Visible = true;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			float ratio = Progress(Time);
			if (ratio >= 1f)
			{
				Widget.SetPosition(targetX, targetY);
				return EffectUpdateResponse.Finish;
			}
			float eased = Interpolator == SlideInEffectInterpolator.EaseOutQuad ? AnimationUtility.EaseOutQuadInterpolator(0f, 1f, ratio)
				: Interpolator == SlideInEffectInterpolator.Elastic ? AnimationUtility.ElasticInterpolator(0f, 1f, ratio)
				: ratio;
			Vector2 offset = UISystem.DirectionOffset(MoveDirection);
			Widget.SetPosition(targetX - offset.X * (1f - eased), targetY - offset.Y * (1f - eased));
			return EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
			Widget.SetPosition(targetX, targetY);
		}
	}

	/// <summary>
	/// Slides the widget one screen size away in MoveDirection, then hides it and puts it back where it was.
	/// </summary>
	public class SlideOutEffect : Effect
	{
		private float startX;
		private float startY;

		public float Time { get; set; }
		public FourWayDirection MoveDirection { get; set; }
		public SlideOutEffectInterpolator Interpolator { get; set; }
		public AnimationInterpolator CustomInterpolator { get; set; }

		public SlideOutEffect(Widget widget, float time, FourWayDirection moveDirection, SlideOutEffectInterpolator interpolator)
		{
			Widget = widget;
			Time = time;
			MoveDirection = moveDirection;
			Interpolator = interpolator;
		}

		protected override void OnStart()
		{
			startX = Widget.X;
			startY = Widget.Y;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			float ratio = Progress(Time);
			if (ratio >= 1f)
			{
				Widget.Visible = false;
				return EffectUpdateResponse.Finish;
			}
			AnimationInterpolator interpolator = Interpolator == SlideOutEffectInterpolator.EaseOutQuad ? AnimationUtility.EaseOutQuadInterpolator
				: Interpolator == SlideOutEffectInterpolator.Accelerate ? AnimationUtility.EaseInQuadInterpolator
				: Interpolator == SlideOutEffectInterpolator.Custom && CustomInterpolator != null ? CustomInterpolator
				: (AnimationInterpolator)AnimationUtility.LinearInterpolator;
			float eased = interpolator(0f, 1f, ratio);
			Vector2 offset = UISystem.DirectionOffset(MoveDirection);
			Widget.SetPosition(startX + offset.X * eased, startY + offset.Y * eased);
			return EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
			Widget.SetPosition(startX, startY);
		}
	}

	/// <summary>
	/// Scales the widget's Transform3D from its current scale to TargetScaleX/Y (about the widget's origin).
	/// </summary>
	public class ZoomEffect : Effect
	{
		private float startScale;
		private float currentScale;

		public float Time { get; set; }
		public float TargetScaleX { get; set; }
		public float TargetScaleY { get; set; }
		public ZoomEffectInterpolator Interpolator { get; set; }
		public AnimationInterpolator CustomInterpolator { get; set; }

		public ZoomEffect(Widget widget, float time, float targetScale, ZoomEffectInterpolator interpolator)
		{
			Widget = widget;
			Time = time;
			TargetScaleX = targetScale;
			TargetScaleY = targetScale;
			Interpolator = interpolator;
		}

		protected override void OnStart()
		{
			startScale = UISystem.ScaleOf(Widget.Transform3D);
			currentScale = startScale;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			float ratio = Progress(Time);
			AnimationInterpolator interpolator = Interpolator == ZoomEffectInterpolator.EaseOutQuad || Interpolator == ZoomEffectInterpolator.Decelerate ? AnimationUtility.EaseOutQuadInterpolator
				: Interpolator == ZoomEffectInterpolator.Accelerate ? AnimationUtility.EaseInQuadInterpolator
				: Interpolator == ZoomEffectInterpolator.Elastic ? AnimationUtility.ElasticInterpolator
				: Interpolator == ZoomEffectInterpolator.Custom && CustomInterpolator != null ? CustomInterpolator
				: (AnimationInterpolator)AnimationUtility.LinearInterpolator;
			float scale = ratio >= 1f ? TargetScaleX : interpolator(startScale, TargetScaleX, ratio);
			setScale(scale);
			return ratio >= 1f ? EffectUpdateResponse.Finish : EffectUpdateResponse.Continue;
		}

		private void setScale(float scale)
		{
			// A zero scale cannot be scaled back, so a tiny one stands in for it.
			if (Math.Abs(scale) < 0.0001f)
				scale = 0.0001f;
			if (Math.Abs(currentScale) < 0.0001f)
				currentScale = 0.0001f;
			float factor = scale / currentScale;
			Widget.Transform3D = Widget.Transform3D * Matrix4.Scale(new Vector3(factor, factor, 1f));
			currentScale = scale;
		}

		protected override void OnStop()
		{
		}
	}

	/// <summary>
	/// A timed effect with no visible change (tilt-and-drop, bungee jump, a motion file): it ends after Time ms.
	/// </summary>
	public class TiltDropEffect : Effect
	{
		public float Time { get; set; }

		public TiltDropEffect()
		{
			Time = 500f;
		}

		protected override void OnStart()
		{
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			return TotalElapsedTime >= Time ? EffectUpdateResponse.Finish : EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
		}
	}

	public class BunjeeJumpEffect : Effect
	{
		public float Time { get; set; }

		public BunjeeJumpEffect()
		{
			Time = 500f;
		}

		protected override void OnStart()
		{
			Widget.Visible = true;
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			return TotalElapsedTime >= Time ? EffectUpdateResponse.Finish : EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
		}
	}

	/// <summary>
	/// Plays a motion file on a widget; the file is not opened and the effect ends after Time ms.
	/// </summary>
	public class UIMotion : Effect
	{
		public string FilePath { get; private set; }
		public float Time { get; set; }

		public UIMotion(Widget widget, string filePath)
		{
			Widget = widget;
			FilePath = filePath;
			Time = 500f;
		}

		protected override void OnStart()
		{
		}

		protected override EffectUpdateResponse OnUpdate(float elapsedTime)
		{
			return TotalElapsedTime >= Time ? EffectUpdateResponse.Finish : EffectUpdateResponse.Continue;
		}

		protected override void OnStop()
		{
		}
	}
}
