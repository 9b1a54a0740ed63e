// Stand-in for the PSM host's GameEngine2D actions (Sequence, CallFunc, DelayTime, MoveTo/MoveBy, TintTo, RepeatForever); durations in seconds.
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// Tweening curve: maps the elapsed fraction t in [0, 1] to the progress in [0, 1].
	/// </summary>
	public delegate float DTween(float t);

	/// <summary>
	/// Something a node runs over time (Node.RunAction), advanced once a frame by Director.Update.
	/// </summary>
	public class ActionBase
	{
		public int Tag;

		internal Node Target;

		internal bool IsRunning { get; private set; }

		internal virtual void Run()
		{
			IsRunning = true;
		}

		internal virtual void Stop()
		{
			IsRunning = false;
		}

		internal virtual void Update(float dt)
		{
		}
	}

	/// <summary>
	/// An action that lasts Duration seconds; Apply receives the elapsed fraction.
	/// </summary>
	public class ActionWithDuration : ActionBase
	{
		/// <summary>
		/// Tolerance for comparing the summed frame times with a duration given as a float.
		/// </summary>
		const double epsilon = 1e-6;

		internal float Duration;
		double elapsed;

		internal override void Run()
		{
			base.Run();
			elapsed = 0.0;
		}

		internal override void Update(float dt)
		{
			elapsed += dt;
			bool done = elapsed + epsilon >= Duration;
			Apply(done ? 1.0f : (float)(elapsed / Duration));
			if (done && IsRunning)
				Stop();
		}

		internal virtual void Apply(float t)
		{
		}
	}

	/// <summary>
	/// Waits Duration seconds.
	/// </summary>
	public class DelayTime : ActionWithDuration
	{
		public DelayTime(float duration)
		{
			Duration = duration;
		}
	}

	/// <summary>
	/// Calls a function once, on its first update.
	/// </summary>
	public class CallFunc : ActionBase
	{
		Action func;

		public CallFunc(Action func)
		{
			this.func = func;
		}

		internal override void Update(float dt)
		{
			Stop();
			if (func != null)
				func();
		}
	}

	/// <summary>
	/// Runs its actions one after the other. When one finishes, the next starts in the same frame, so a
	/// CallFunc after a DelayTime runs on the frame the delay ends.
	/// </summary>
	public class Sequence : ActionBase
	{
		List<ActionBase> actions = new List<ActionBase>();
		int index;

		public void Add(ActionBase action)
		{
			actions.Add(action);
		}

		internal override void Run()
		{
			base.Run();
			index = 0;
			if (actions.Count > 0)
				startCurrent();
		}

		internal override void Stop()
		{
			if (index < actions.Count && actions[index].IsRunning)
				actions[index].Stop();
			base.Stop();
		}

		internal override void Update(float dt)
		{
			while (IsRunning && index < actions.Count)
			{
				ActionBase current = actions[index];
				current.Update(dt);
				if (current.IsRunning || !IsRunning)
					return;
				index++;
				dt = 0.0f;
				if (index < actions.Count)
					startCurrent();
			}
			if (IsRunning)
				base.Stop();
		}

		void startCurrent()
		{
			ActionBase current = actions[index];
			current.Target = Target;
			current.Run();
		}
	}

	/// <summary>
	/// Restarts InnerAction each time it finishes, until stopped.
	/// </summary>
	public class RepeatForever : ActionBase
	{
		public ActionBase InnerAction;

		internal override void Run()
		{
			base.Run();
			startInner();
		}

		internal override void Stop()
		{
			if (InnerAction != null && InnerAction.IsRunning)
				InnerAction.Stop();
			base.Stop();
		}

		internal override void Update(float dt)
		{
			if (InnerAction == null)
				return;
			InnerAction.Update(dt);
			if (IsRunning && !InnerAction.IsRunning)
				startInner();
		}

		void startInner()
		{
			if (InnerAction == null)
				return;
			InnerAction.Target = Target;
			InnerAction.Run();
		}
	}

	/// <summary>
	/// Tweens a Vector2 value of the target from its value at start to TargetValue (or by TargetValue
	/// when relative), following Tween.
	/// </summary>
	public class ActionTweenGenericVector2 : ActionWithDuration
	{
		/// <summary>
		/// The curve; an ease-out unless the caller sets another.
		/// </summary>
		public DTween Tween = t => Base.Math.PowEaseOut(t, 2.0f);

		internal Vector2 TargetValue;
		internal bool IsRelative;
		internal Func<Vector2> Get;
		internal Action<Vector2> Set;

		Vector2 start;
		Vector2 end;

		internal override void Run()
		{
			base.Run();
			start = Get();
			end = IsRelative ? start + TargetValue : TargetValue;
		}

		internal override void Apply(float t)
		{
			float k = t >= 1.0f ? 1.0f : Tween(t);
			Set(start + (end - start) * k);
		}
	}

	/// <summary>
	/// Moves the target's Position to a point.
	/// </summary>
	public class MoveTo : ActionTweenGenericVector2
	{
		public MoveTo(Vector2 target, float duration)
		{
			TargetValue = target;
			Duration = duration;
			Get = () => Target.Position;
			Set = value => Target.Position = value;
		}
	}

	/// <summary>
	/// Moves the target's Position by an offset.
	/// </summary>
	public class MoveBy : ActionTweenGenericVector2
	{
		public MoveBy(Vector2 offset, float duration)
		{
			TargetValue = offset;
			IsRelative = true;
			Duration = duration;
			Get = () => Target.Position;
			Set = value => Target.Position = value;
		}
	}

	/// <summary>
	/// Changes the target's Color (sprite, sprite list or label) linearly to a colour.
	/// </summary>
	public class TintTo : ActionWithDuration
	{
		Vector4 targetColor;
		Vector4 start;

		public TintTo(Vector4 color, float duration)
		{
			targetColor = color;
			Duration = duration;
		}

		internal override void Run()
		{
			base.Run();
			start = getColor();
		}

		internal override void Apply(float t)
		{
			setColor(start + (targetColor - start) * t);
		}

		Vector4 getColor()
		{
			if (Target is SpriteBase)
				return ((SpriteBase)Target).Color;
			if (Target is SpriteList)
				return ((SpriteList)Target).Color;
			if (Target is Label)
				return ((Label)Target).Color;
			return targetColor;
		}

		void setColor(Vector4 color)
		{
			if (Target is SpriteBase)
				((SpriteBase)Target).Color = color;
			else if (Target is SpriteList)
				((SpriteList)Target).Color = color;
			else if (Target is Label)
				((Label)Target).Color = color;
		}
	}
}
